/*
 * Holds the label text for clearing game data on the login side.
 */
using UnityEngine;
using Game.Core.Conf;

namespace Game.Login
{
  public static class PanelLoginDefine
  {
		public const string CLEAR_GAME_DATA_LABEL = "清除遊戲資料";
  }
}

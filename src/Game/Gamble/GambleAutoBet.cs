/*
 * Unity component with an auto-bet entry point that takes a bet number; neither of its methods
 * performs any work.
 */
using UnityEngine;
using Game.Gamble;
using Game.Core.Common;
using Game.Gui.Panel;

namespace Game.Gamble
{
    public class GambleAutoBet : MonoBehaviour
    {
        void Start()
        {
            
        }

        public void DoAutoBet(int betNumber)
        {

        }
    }
}

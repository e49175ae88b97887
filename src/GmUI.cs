using UnityEngine;
using Game.Core.Asset;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Event;
using Game.Core.Scene;
using Game.Core.Net;
using Game.Core.Util;
using Game.Design.Table;
using Game.Design.Row;

/// <summary>
/// GM UI
/// </summary>
public class GmUI : MonoBehaviour 
{
    #region Methods

    /// <summary>
    /// On gui
    /// </summary>
    void OnGUI()
    {
    }

    #endregion
}

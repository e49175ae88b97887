/*
 * Holds the asset state of one panel: the URI it should load from and the loaded asset data it
 * currently references. SetPanelLoaded and UnloadPanel keep the AssetsManager reference count
 * balanced: one increment per stored AssetData, one decrement when it is released or replaced.
 * Clone gives a copy its own counted reference, so the original and the copy must each be
 * unloaded.
 */
using System.Xml.Serialization;
using Game.Core.Design;
using Game.Core.Asset;
using System;
using Game.Core.Extension;
using Game.Core.Scene;
using TitanUtil;
using UnityEngine;
using Game.Core.Common;
using Game.Core.Gui;

#region 主機遊戲子母shader混合材質使用為主
using System.Diagnostics;
using Game.Core.Audio;
#endregion

#region hud & damage
using Game.Gui.Component;
using Debug = UnityEngine.Debug;
#endregion //主機遊戲 hud & damage 部分

#region ludo
#endregion

#region 飛機
using Object = UnityEngine.Object;
#endregion

#region 滑鼠事件
#endregion //滑鼠事件

#region BingoHouse Room
using Component = UnityEngine.Component;
#endregion //BingoHouse Room

#region Bingo_Game
#endregion

#region Bingo EffectStateMachine
#endregion

#region Bingo Mask
#endregion

namespace Game.Core.Gui.Panel
{
    public sealed class PanelAsset
    {
        private AssetUri _panelToLoad = null;
        private AssetData _panelLoaded = null;

        public PanelAsset(string panelName)
        {
            PanelName = panelName;
            _panelToLoad = null;
            _panelLoaded = null;
        }

        public string PanelName
        {
            get;
            private set;
        }

        public void SetPanelToLoad(AssetUri panelUri)
        {
            _panelToLoad = panelUri;
        }

        /// <summary>
        /// Replacing loaded data releases the old reference first. Passing the same AssetData again
        /// decrements and then increments, leaving the count unchanged.
        /// </summary>
        public void SetPanelLoaded(AssetData panelData)
        {
            if (IsPanelLoaded())
            {
                UnloadPanel();
            }

            SingletonBase<AssetsManager>.Instance.IncreaseAssetRefCount(panelData);

            _panelLoaded = panelData;
        }

        public AssetUri GetPanelToLoad()
        {
            return _panelToLoad;
        }

        public AssetData GetPanelLoaded()
        {
            return _panelLoaded;
        }

        public bool IsPanelLoaded()
        {
            return (_panelLoaded != null);
        }

        /// <summary>
        /// Calling this when nothing is loaded does nothing, so repeated unloads never decrement
        /// twice.
        /// </summary>
        public void UnloadPanel()
        {
            if (!IsPanelLoaded())
            {
                return;
            }

            SingletonBase<AssetsManager>.Instance.DecreaseAssetRefCount(_panelLoaded);

            _panelLoaded = null;
        }

        /// <summary>
        /// The clone goes through SetPanelLoaded, which increments the count again. With one
        /// original holding a count of 1, cloning raises it to 2.
        /// </summary>
        public PanelAsset Clone()
        {
            var panelAssetClone = new PanelAsset(PanelName);

            AssetUri panelToLoad = GetPanelToLoad();
            if (panelToLoad != null)
            {
                panelAssetClone.SetPanelToLoad(panelToLoad);
            }
            AssetData panelLoaded = GetPanelLoaded();
            if (panelLoaded != null)
            {
                panelAssetClone.SetPanelLoaded(panelLoaded);
            }

            return panelAssetClone;
        }
    }

}

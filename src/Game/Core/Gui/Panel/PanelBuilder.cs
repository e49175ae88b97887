/*
 * Turns a panel name into a live PanelCtrl. It loads the panel prefab through AssetsManager,
 * instantiates it, and attaches and initialises a PanelCtrl. Build with a callback runs the load
 * and reports through the callback. Build without arguments wraps the same flow in a
 * BuildPanelRequest that hands control back to the callback form. The PanelAsset reference count
 * is raised when the asset arrives and lowered again if building fails, so only a successful
 * PanelCtrl keeps the reference.
 */
using UnityEngine;
using Game.Core.Asset;
using Game.Core.Common;
using Game.Core.Extension;
using System;
using Game.Core.Async;

namespace Game.Core.Gui.Panel
{

    public class PanelBuilder
    {

        public delegate void CbBuildPanel(PanelCtrl panelCtrl, PanelException panelException, params object[] args);

        private sealed class PanelBuildHandle
        {
            private CbBuildPanel _cb = null;
            private object[] _cbArgs = null;

            public PanelBuildHandle(CbBuildPanel cb, object[] cbArgs)
            {
                PanelAsset = null;
                _cb = cb;
                _cbArgs = cbArgs;
            }

            public PanelAsset PanelAsset
            {
                get;
                set;
            }

            /// <summary>
            /// Exceptions thrown by the caller's callback are logged and swallowed, so they never
            /// reach the asset loader that invoked this.
            /// </summary>
            public void Callback(PanelCtrl panelCtrl, PanelException panelException)
            {
                if (_cb == null)
                {
                    return;
                }

                try
                {
                    _cb(panelCtrl, panelException, _cbArgs);
                }
                catch (Exception e)
                {
                    TitanUtil.Log.Error("Failed to invoke user callback: {0}", e.ToString());
                }
            }
        }

        public PanelBuilder(string panelName)
        {
            PanelName = panelName;
        }

        public string PanelName
        {
            get;
            private set;
        }

        /// <summary>
        /// The asset must already be loaded. If getting or initialising the PanelCtrl throws, the
        /// new instance is destroyed and a FAILED_INITIATE_PANEL_CTRL exception carries the
        /// instance and the cause. The two Initiate arguments are in the order
        /// PanelCtrl.OnCtrlInitiate reads them.
        /// </summary>
        public static PanelCtrl BuildFromLoadedAsset(PanelAsset panelAsset)
        {
            AssetData panelData = panelAsset.GetPanelLoaded();
            var panelMb = UnityEngine.Object.Instantiate(panelData.Asset) as GameObject;

            PanelCtrl panelCtrl = null;
            try
            {
                panelCtrl = panelMb.GetAddComponent<PanelCtrl>();
                panelCtrl.Initiate(panelAsset, panelAsset.PanelName);
            }
            catch (Exception e)
            {
                UnityEngine.Object.Destroy(panelMb);
                throw new PanelException(PanelException.FAILED_INITIATE_PANEL_CTRL, panelMb, e.ToString());
            }

            return panelCtrl;
        }

        /// <summary>
        /// The URI is derived from the name each time. For a panel named "Shop", that is the Prefab
        /// asset "Shop" under GuiPathDefine.PANELROOT.
        /// </summary>
        public void Build(CbBuildPanel cb, params object[] args)
        {
            var handle = new PanelBuildHandle(cb, args);
            handle.PanelAsset = new PanelAsset(PanelName);
            handle.PanelAsset.SetPanelToLoad(ToPanelUri(PanelName));
            LoadPanelToBuild(handle);
        }

        /// <summary>
        /// The request is executed only when its creation reported no error. Otherwise it is
        /// returned already failed.
        /// </summary>
        public BuildPanelRequest Build()
        {
            const float requestTimeout = 120;
            BuildPanelRequest request = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<BuildPanelRequest>(requestTimeout);
            if (request.Error == null)
            {
                request.Execute(this);
            }

            return request;
        }

        private static AssetUri ToPanelUri(string panelName)
        {
            var assetUri = new AssetUri(GuiPathDefine.PANELROOT, panelName, TypeControl.Prefab);
            return assetUri;
        }


        private void LoadPanelToBuild(PanelBuildHandle handle)
        {
            SingletonBase<AssetsManager>.Instance.GetObject(handle.PanelAsset.GetPanelToLoad(), CbLoadPanelToBuild, handle);
        }

        /// <summary>
        /// args[0] is the handle passed in LoadPanelToBuild. A null asset reports
        /// FAILED_ASSET_INTERNAL_ERROR with the loader's message and holds no reference.
        /// </summary>
        private void CbLoadPanelToBuild(AssetData assetData, AssetException assetException, params object[] args)
        {
            var handle = (PanelBuildHandle)args[0];

            //  check asset loaded successfullly
            if (assetData == null)
            {
                handle.Callback(null, new PanelException(PanelException.FAILED_ASSET_INTERNAL_ERROR, assetException.Message));
                return;
            }

            handle.PanelAsset.SetPanelLoaded(assetData);

            PanelCtrl panelCtrl = null;
            PanelException panelException = null;

            try
            {
                panelCtrl = BuildFromLoadedAsset(handle.PanelAsset);
            }
            catch (PanelException e)
            {
                panelException = e;
            }
            catch (Exception e)
            {
                panelException = new PanelException(PanelException.FAILED_UNHANDLED_INTERNAL_ERROR, e.ToString());
            }
            finally
            {
                // A failed build releases the reference taken by SetPanelLoaded. On success the
                // PanelCtrl keeps it until its OnCtrlDestroy.
                if (panelException != null)
                {
                    handle.PanelAsset.UnloadPanel();
                }
            }

            handle.Callback(panelCtrl, panelException);
        }
    }
}

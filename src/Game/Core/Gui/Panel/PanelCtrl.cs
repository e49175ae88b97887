/*
 * Controller attached to each built panel instance. It keeps the panel's PanelAsset and name from
 * initialisation and releases the asset reference when the controller is destroyed, except during
 * shutdown. Cloning builds a second instance from a cloned PanelAsset, which holds its own counted
 * reference.
 */
using Game.Core.Common;
using Game.Core.Scene;
using UnityEngine;

namespace Game.Core.Gui.Panel
{
    public class PanelCtrl : CtrlBase
    {

        private PanelAsset _panelAsset = null;
        private string _panelName;

        public PanelCtrl()
        {
        }
        private void Awake()
        {
        }

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        protected override void OnCtrlInitiate(params object[] args)
        {
            // PanelBuilder.BuildFromLoadedAsset passes the PanelAsset first and the panel name
            // second.
            _panelAsset = args[0] as PanelAsset;
            _panelName = args[1] as string;
        }

        protected override void OnCtrlDestroy()
        {
            if (GameRuntime.IsShuttingDown)
            {
                return;
            }
            _panelAsset.UnloadPanel();
            _panelAsset = null;
        }

        /// <summary>
        /// If building the clone throws, the cloned asset's extra reference is released before
        /// rethrowing, so a failed clone leaves the count where it was.
        /// </summary>
        protected override CtrlBase OnCtrlClone()
        {
            PanelCtrl panelCtrlClone = null;
            PanelAsset panelAssetClone = null;
            try
            {
                panelAssetClone = _panelAsset.Clone();
                panelCtrlClone = PanelBuilder.BuildFromLoadedAsset(panelAssetClone);
            }
            catch (System.Exception e)
            {
                if (panelAssetClone != null)
                {
                    panelAssetClone.UnloadPanel();
                }
                throw e;
            }

            return panelCtrlClone;
        }
        protected override string ToCtrlName()
        {
            return _panelName;
        }


    }
}

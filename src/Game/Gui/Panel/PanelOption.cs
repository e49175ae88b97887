/*
 * Declares an option panel whose PanelBase lifecycle hooks are all empty, so it adds no behaviour
 * of its own to that lifecycle.
 */
using Game.Core.Gui.Panel;
using Game.Core.Common;
using Game.Core.Scene;

using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelOption : PanelBase
    {
        
        #region Method

        #region override

        protected override void OnPanelAwake()
        {
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {

        }

        protected override void OnPanelDisable()
        {

        }

        protected override void OnPanelDestroy()
        {

        }

        #endregion


        #endregion
    }
}

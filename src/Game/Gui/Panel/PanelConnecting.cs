/*
 * Connecting indicator panel whose only logic checks on awake that the serialized animation was
 * assigned, logging an error if not; every other lifecycle hook is empty.
 */
using Game.Core.Scene;
using Game.Core.Gui.Panel;
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelConnecting : PanelBase
    {
        [SerializeField]
        private Animation _animation;

        protected override void OnPanelAwake() 
        {
            if (_animation == null)
            { 
                UnityEngine.Debug.LogError("This animation is null");
            }
        }

        protected override void OnPanelStart() { }

        protected override void OnPanelUpdate() { }

        protected override void OnPanelEnable() { }

        protected override void OnPanelDisable() { }

        protected override void OnPanelDestroy() { }
    }
}

/*
 * Base for controller components with a one-time lifecycle. Initiate runs OnCtrlInitiate once and
 * renames the GameObject from ToCtrlName. Destroy asks Unity to destroy the GameObject and marks
 * the control as destroying, and Unity's OnDestroy then runs OnCtrlDestroy and marks it destroyed.
 * Clone copies an initiated, live control through OnCtrlClone and gives the copy the same
 * position, rotation and scale.
 */
using UnityEngine;

namespace Game.Core.Common
{
    public abstract class CtrlBase : MonoBehaviour
    {
        private bool _initiated;
        private bool _destroying;
        private bool _destroyed;

        protected bool IsInitiated
        {
            get { return this._initiated; }
        }
        public bool IsDestroying
        {
            get { return this._destroying; }
        }
        public bool IsDestroyed
        {
            // this == null uses Unity's object comparison, which is true once the underlying
            // object has been destroyed, even if OnDestroy skipped setting the flag.
            get { return this == null || this._destroyed; }
        }

        public static CtrlBase Clone(CtrlBase ctrl)
        {
            if (!ctrl.IsInitiated) return null;
            if (ctrl.IsDestroying) return null;
            if (ctrl.IsDestroyed) return null;

            CtrlBase clone = ctrl.OnCtrlClone();
            if (clone == null) return null;
            clone.transform.position = ctrl.transform.position;
            clone.transform.rotation = ctrl.transform.rotation;
            clone.transform.localScale = ctrl.transform.localScale;

            return clone;
        }

        public void Initiate(params object[] args)
        {
            if (IsInitiated) return;

            this.OnCtrlInitiate(args);
            this.name = this.ToCtrlName();

            this._initiated = true;
        }

        public void Destroy()
        {
            if (IsDestroyed) return;
            if (IsDestroying) return;

            Destroy(this.gameObject);
            this._destroying = true;
        }

        private void OnDestroy()
        {
            // While the application quits, OnCtrlDestroy is skipped and the flags are left
            // unchanged.
            if (GameRuntime.IsShuttingDown)
            {
                return;
            }

            this.OnCtrlDestroy();
            this._destroying = false;
            this._destroyed = true;
        }

        protected abstract void OnCtrlInitiate(params object[] args);
        protected abstract void OnCtrlDestroy();

        protected abstract CtrlBase OnCtrlClone();
        protected abstract string ToCtrlName();
    }
}

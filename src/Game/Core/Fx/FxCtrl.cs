/*
 * Component added to each instantiated effect. It owns the FxAsset reference and releases it when
 * the control is destroyed. Cloning copies the asset, which takes a second reference, and builds a
 * new instance through FxBuilder. The control can attach to and detach from hardpoints.
 */
using UnityEngine;
using Game.Core.Asset;
using Game.Core.Common;

namespace Game.Core.Fx
{
	public sealed class FxCtrl : CtrlBase, IHardpointAttachable
	{
		static string _ctrlName = typeof(FxCtrl).Name;
		FxAsset _fxAsset;
		
		public string FxName {
			get{
				return _fxAsset.FxName;
			}
		}
		
		#region CtrlBase members
		protected override void OnCtrlInitiate (params object[] args)
		{
			_fxAsset = (FxAsset)args[0];
		}

		protected override void OnCtrlDestroy ()
		{
			_fxAsset.Unload();
			_fxAsset = null;
		}

		protected override CtrlBase OnCtrlClone ()
		{
			FxCtrl fxCtrlClone = null;
			FxAsset fxAssetClone = null;
			try{
				fxAssetClone = _fxAsset.Clone();
				fxCtrlClone = FxBuilder.BuildFromFxAsset(fxAssetClone);
			}catch(System.Exception e){
				// If building fails after Clone took its reference, the clone is unloaded before
				// rethrowing, so the reference count stays balanced.
				if(fxAssetClone != null){
					fxAssetClone.Unload();
				}
				
				throw e;
			} 
			
			return fxCtrlClone;
		}

		protected override string ToCtrlName ()
		{
			return string.Format("{0}({1})", _ctrlName, FxName);
		}
		#endregion
		
		#region IHardpointAttachable
		public void AttachToHp (Hardpoint hp)
		{
			if(hp == null){
				return;
			}
			
			transform.parent = hp.Hp;
		    transform.localPosition = Vector3.zero;
		    transform.localRotation = Quaternion.identity;
		    // Local rotation is reset first, so the calibration angle is applied relative to the
		    // hardpoint's own orientation.
		    transform.Rotate(hp.AngleToCalibrate);
		}

		public void DetachFromHp (Hardpoint hp)
		{
			if(hp == null){
				return;
			}
			
			if(transform.parent == null){
				return;
			}
			
			// Detaches only when the current parent is this hardpoint's transform, compared by
			// instance ID.
			if(transform.parent.GetInstanceID() != hp.Hp.GetInstanceID()){
				return;
			}
			
			transform.parent = null;
		}

		public void DetachFromAnyHp ()
		{
			if(transform.parent == null){
				return;
			}
			
			transform.parent = null;
		}
		#endregion
	}
}

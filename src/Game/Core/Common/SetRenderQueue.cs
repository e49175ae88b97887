/*
 * Gives one object its own copy of its renderer's material with a chosen render queue, so that
 * objects sharing the original material keep their queue. The component disables itself after
 * setup and destroys the copy when the object is destroyed.
 */
using UnityEngine;

namespace Game.Core.Common {
	public class SetRenderQueue : MonoBehaviour {
		Material mMat=null;

		public int renderQueue = 3000;

		void Start () {
			Renderer aRenderer = renderer;
			if (aRenderer == null) {
				ParticleSystem aParticleSystem = GetComponent<ParticleSystem>();
				if (aParticleSystem != null) {
					// The particle system's renderer is used only when the object has no renderer
					// of its own.
					aRenderer = aParticleSystem.renderer;
				}
			}

			if (aRenderer != null) {
				// The copy is made even when the queue already matches; OnDestroy still destroys
				// it.
				mMat = new Material(aRenderer.sharedMaterial);
				if (mMat.renderQueue != renderQueue) {
					mMat.renderQueue = renderQueue;
					aRenderer.material = mMat;
				}
			}

			enabled = false;
		}

		void OnDestroy() {
			if (mMat != null) {
				Object.Destroy(mMat);
			}
		}
	}
}

using UnityEngine;

namespace Game.Core.Res
{
	public static class ResUtil
	{
		/// <summary>
		/// Sets the active state when the resource is a GameObject or a component on one.
		/// </summary>
		public static void TrySetActive(UnityEngine.Object res, bool active)
		{
			GameObject go = res as GameObject;
			if (go == null && res is Component)
				go = ((Component)res).gameObject;
			if (go != null)
				go.SetActive(active);
		}

		public static void Destroy(UnityEngine.Object res)
		{
			UnityEngine.Object.Destroy(res);
		}
	}
}

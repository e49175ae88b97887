/*
 * Shows a frames-per-second readout when GambleData.isShowFps is on. Update counts frames, and a
 * coroutine turns the count into a rate every half second, shows it on the UILabel of showFps_Obj,
 * resets the count and starts itself again.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Gamble;

public class GmModCtrl : MonoBehaviour
{
	/// <summary>
	/// FPS幀數
	/// </summary>
	private float _frame = 0;
	/// <summary>
	/// Prefab作為容器
	/// </summary>
	public GameObject showFps_Obj;
	//=================================================
	void Start ()
	{
		if (SingletonBase<GambleData>.Instance.isShowFps)
		{
			//如果開啟了筆電上顯示每秒Fps數值功能
			//啟動計算Fps
			SohwFps(showFps_Obj);
		}
	}

	void Update ()
	{
		if(SingletonBase<GambleData>.Instance.isShowFps)
		{
			//幀數計算
			_frame ++;
		}
	}
	/// <summary>
	/// 筆電上啟動Fps計算
	/// </summary>
	public void SohwFps(GameObject fpsObj)
	{
		//開啟遊戲後開啟FPS
		fpsObj.SetActive(true);
		StartCoroutine(GetFps(fpsObj));
	}
	/// <summary>
	/// 持續獲得FPS幀數
	/// </summary>
	private System.Collections.IEnumerator GetFps(GameObject _fpsObj)
	{
		yield return new WaitForSeconds(0.5f);
		// Example: 31 frames counted in the half second give 62 fps. WaitForSeconds uses scaled
		// time.
		float _fps = _frame / 0.5f;
		float _fps2 = (float)System.Math.Round(_fps, 2);
		//顯示_fps幀數在螢幕上
		_fpsObj.GetComponent<UILabel>().text = string.Format("Fps：{0}",_fps2);

		//重製幀數
		_frame = 0;
		if(SingletonBase<GambleData>.Instance.isShowFps)
		{
			//返回計算fps，設定間隔時間為0.5秒
			StartCoroutine(GetFps(_fpsObj));
		}
	}
}

/*
 * Runs a race's opening camera sequence and hands the start over to the racing manager. Start
 * launches a coroutine that polls each frame for the racing scene object chosen by the player's
 * game type, finds the child cameras and the RacingMgr, then waits for the racing panel. It shows
 * the start camera and runs its animator for 3 s, starts the game, and 5.1 s later opens the door
 * and turns on camera easing. Update then moves the start camera toward Camera_Pos for about 20 s.
 */
using UnityEngine;
using System.Collections;

public class CameraEvent : MonoBehaviour 
{	
			
	/// <summary>
	/// Reads and writes the time of the legacy Animation state named by clipName, which is null
	/// until GetClipName runs.
	/// </summary>
	public float AnimationTime
	{
		get 
		{
			return animation[clipName].time;
		}
		set 
		{
			animation[clipName].time = value;
		}
	}
	private string clipName;
	private RacingMgr mgr;	
	private GameObject _cameraStartObj;

	private GameObject _camerRacingObj;

	private Transform _cameraPos;

	/// <summary>
	/// Velocity state that SmoothDamp reads and writes by ref, so it must persist between frames.
	/// </summary>
	private Vector3 _cameraDistance;
	private bool _isCameraMove; 
	/// <summary>
	/// Seconds of easing left; Update subtracts frame time, so the glide lasts about 20 s.
	/// </summary>
	private float _stopCameraMoveTime = 20.0f;
	private float turnCameraTime = 0.15f;
	private Animator _doorAni;
	private GameObject _racingObj;
	
	void Awake () 
	{
	}
	void Start () 
	{
		StartCoroutine(PlayAniAndStartGame());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_isCameraMove && _stopCameraMoveTime > 0f)
		{
			CameraMove();
			_stopCameraMoveTime -= 1f * Time.deltaTime;
		}

	}

	IEnumerator PlayAniAndStartGame()
	{
		while(_racingObj == null)
        {
			_racingObj = GameObject.Find(Game.Ingame.InGameDefine.RACEING_SCENE_3DOBJ[Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerInfo.gameType]);
            yield return null;
        }
		FindSceneObj();
		_doorAni = _racingObj.GetComponent<Animator>();

		while (!Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance.PanelIsExist("panel_racing"))
            yield return null;
		_cameraStartObj.SetActive(true);
		Animator _camerAnitor  = _cameraStartObj.GetComponent<Animator>();
		_camerAnitor.SetBool("painting",true);
		yield return new WaitForSeconds(3.0f);
		// A disabled Animator stops writing the camera transform, which leaves CameraMove free to
		// move it.
		_camerAnitor.enabled = false;
		mgr.StartGame();
		yield return new WaitForSeconds(5.1f);
		_doorAni.SetBool("Open", true);
		_isCameraMove = true;
		
	}

	void FindSceneObj()
	{
		_cameraStartObj = transform.FindChild("cameraStart").gameObject;
		_camerRacingObj = transform.FindChild("Camera_Pos/cameraracing").gameObject;
		_camerRacingObj.SetActive(false);
		_cameraStartObj.SetActive(false);
		mgr = FindObjectOfType<RacingMgr>();
		_cameraPos = transform.FindChild("Camera_Pos");
	}
	void CameraMove()
	{
		// The Slerp rate grows by 0.16 per second from 0.15; at 60 fps the first frame turns about
		// 0.15 × 0.0167 ≈ 0.25% of the way.
		turnCameraTime += 0.16f * Time.deltaTime;
		_cameraStartObj.transform.position = Vector3.SmoothDamp(_cameraStartObj.transform.position, _cameraPos.position, ref _cameraDistance, 3.0f);
		_cameraStartObj.transform.rotation = Quaternion.Slerp(_cameraStartObj.transform.rotation, _cameraPos.rotation, turnCameraTime * Time.deltaTime);
	}

	void GetClipName()
	{
		clipName = this.animation.clip.name;
	}
	public void CameraStartMove()
	{
	}
	public void StopCamera()
	{
		animation.Stop();
	}
	public void StartRace(RacingMgr _mgr)
	{
		mgr = _mgr;
		animation.Play();
	}

}

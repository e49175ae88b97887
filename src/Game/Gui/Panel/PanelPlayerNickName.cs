/*
 * Runs the nickname entry panel: it records the typed name, can fill in a random one, and checks
 * it before sending it to the lobby. OnInputNickNameChange keeps the latest input, and
 * OnNickNameSubmit rejects empty, too-long or filtered names. A rejection shows a reason that
 * clears itself after three seconds. ShowNickNameCanUse and ShowNickNameCanNotUse are public entry
 * points: the first stores the accepted name and switches to the "player_nickname" sub-scene, and
 * the second shows the illegal-name message.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Common;
using Game.Core.Common;
using Game.Play;
using Game.Design.Table;
using Game.Core.Design;
using Game.Core.TcpNet;
using System.Text;

namespace Game.Gui.Panel
{
public class PanelPlayerNickName : PanelBase
{
	#region public variable
	[SerializeField] private GameObject _inputNickNameObj;
	[SerializeField] private GameObject _btnDetermine;
	[SerializeField] private GameObject _btnRandomNickName;
	[SerializeField] private UILabel _labelMsg;
	
	#endregion
	
	#region private
	/// <summary>
	/// Updated only by OnInputNickNameChange; OnNickNameSubmit validates and sends this value.
	/// </summary>
	private string _inputNickNameString;

	private NameAutoDesignTable _nameAutoTable;
	private NameFilterDesignTable _nameFilterTable;

	#endregion
	
	protected override void OnPanelAwake()
	{
		UIEventListener.Get(_btnDetermine).onClick = OnDetermineThisNickName;
		UIEventListener.Get(_btnRandomNickName).onClick = RandomNickName;

		_nameAutoTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<NameAutoDesignTable>();
		_nameFilterTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<NameFilterDesignTable>();

		// The filter table is initialised here before CheckNameCanUse is used at submit time.
		_nameFilterTable.Init();

		// English builds hide the random-name button.
		if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.English)
		{
			_btnRandomNickName.SetActive(false);
		}
	}
	
	protected override void OnPanelStart()
	{
		_inputNickNameObj.GetComponent<UILabel>().text = SysMsg.GetMsgTextByIndex(335);
		// The input is pre-filled with PlayerInfo.fBname.
		_inputNickNameObj.GetComponent<UIInput>().value = SingletonBase<Player>.Instance.PlayerInfo.fBname;
	}
	
	protected override void OnPanelEnable()
	{	
	}
	
	protected override void OnPanelDisable()
	{
	}
	
	protected override void OnPanelUpdate()
	{
	}
	
	protected override void OnPanelDestroy()
	{
	}
	
	private void OnDetermineThisNickName(GameObject btn)
	{
		OnNickNameSubmit();
	}
	
	private void RandomNickName(GameObject btn)
	{
        string fbName = _nameAutoTable.GetRandomNickName();

        // Only changes the input widget; the stored _inputNickNameString changes only through
        // OnInputNickNameChange.
        _inputNickNameObj.GetComponent<UIInput>().value = fbName;
	}

	public void OnInputNickNameChange()
	{
		// A null value is ignored, so the last stored name is kept.
		if(UIInput.current.value == null)
		{
			return;
		}
		
		_inputNickNameString = UIInput.current.value;
	}
	
	public void OnNickNameSubmit()
	{
        // Checked in order: empty, over-long, then filtered. The first failure shows its reason
        // and ends the submit.
        if (_inputNickNameString == null || _inputNickNameString == string.Empty)
        {
            string reason = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.NicknameNull);
            ShowCanNotUseNickNameMsg(reason, _inputNickNameString);
            return;
        }

		// Length is counted in bytes of the platform default encoding, so multi-byte characters
		// count more than once toward MAX_NICKNAME_LENGTH.
		int strLength = System.Text.Encoding.Default.GetByteCount(_inputNickNameString);
        bool useable = _nameFilterTable.CheckNameCanUse(_inputNickNameString);

        if(strLength == 0) return;

		if(strLength > Play.Info.PlayerNickNameDefine.MAX_NICKNAME_LENGTH)
		{
            string reason = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.Nickname2Long);
            ShowCanNotUseNickNameMsg(reason, _inputNickNameString);

			return;
		}

        if (useable)
        {
            // A passing name is sent to the lobby, and a CreateRole event is sent through
            // PartytrackLaunch.
            SingletonBase<Player>.Instance.PlayerLobby.SendPlayerNewNickName(_inputNickNameString);
            PartytrackLaunch.SendEvent(PartyEventType.CreateRole);
        }
		else
        {
            string reason = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.IllegalNickname);
            ShowCanNotUseNickNameMsg(reason, _inputNickNameString);
        }
	}

    public void ShowNickNameCanNotUse()
    {
        string reason = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.IllegalNickname);
        ShowCanNotUseNickNameMsg(reason, _inputNickNameString);
    }
	
	public void ShowNickNameCanUse()
	{
		// Stores the last submitted name locally and switches to the "player_nickname" sub-scene.
		SingletonBase<Player>.Instance.PlayerInfo.nickname = _inputNickNameString;
		SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_nickname");
	}

    private string ConvertBig5(string strUtf)
    {
        // Encodes to UTF-16, converts to the platform default encoding and decodes back, so
        // characters the default encoding cannot hold are replaced.
        byte[] arrByte = Encoding.Unicode.GetBytes(strUtf);

        byte[] arrbyte_u = Encoding.Convert(Encoding.Unicode, Encoding.Default, arrByte);

        return Encoding.Default.GetString(arrbyte_u);
    }


    private void ShowCanNotUseNickNameMsg(string reason, string name)
    {
        string msg = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.ReNickname);
        // The ReNickname template takes the reason as its {0} argument.
        _labelMsg.text = string.Format(msg, reason);

        // Each call starts its own three-second timer that clears the label.
        StartCoroutine (WaitTimeToCloseMsg());
    }

    private IEnumerator WaitTimeToCloseMsg()
    {
        yield return new WaitForSeconds(3.0f);

        _labelMsg.text = string.Empty;
    }
}
}

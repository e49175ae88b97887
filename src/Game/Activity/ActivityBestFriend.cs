/*
 * Drives a panel that shows the player's own GID, the name of the friend bound to them, and an
 * explanation built from their apprentice count, and lets them enter another player's GID to bind
 * that player. Binding takes two server round trips. The button sends a name check, and a
 * coroutine polls the friend data each frame until the entered GID appears. A confirmation notice
 * then calls OnAddTeacher to send the add request. When PlayerActivity later invokes the
 * showTeacherName delegate registered in OnActivityEnable, a second polling coroutine fills in the
 * name and hides the input controls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Play;
using Game.Activity;
using Game.Design.Table;
using Game.Core.Design;
using Game.Common;



namespace Game.Activity
{
    public class ActivityBestFriend : ActivityMsgBoxBase
    {
        /// <summary>
        /// Looked up once in Awake and used only to fill the three static caption labels.
        /// </summary>
        private SysMsgDesignTable _sysMsgTable;

        [SerializeField]
        private GameObject _addTeacherIdGroup;
        [SerializeField]
        private UILabel _playerGIDLable;
        [SerializeField]
        private UILabel _labelBindingFriendName;
        [SerializeField]
        private UILabel _labelExplan;
        [SerializeField]
        private UILabel _T_bindingMeFriend;
        [SerializeField]
        private UILabel _T_myGID;
        [SerializeField]
        private UILabel _T_plsAddFriendGID;
        [SerializeField]
        private UIInput _inputaAddBestFriendId;

        [SerializeField]
        private GameObject _btnDetermine;

        private void Awake()
        {
            // The button passes its own GameObject to OnCheckTeacherName, which ignores it and
            // reads the input field instead.
            UIEventListener.Get(_btnDetermine).onClick = OnCheckTeacherName;
            _sysMsgTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>();
            _T_bindingMeFriend.text = _sysMsgTable.GetMsg((int)SysMsgID.TBindingMeFriend);
            _T_myGID.text = _sysMsgTable.GetMsg((int)SysMsgID.TMyGID);
            _T_plsAddFriendGID.text = _sysMsgTable.GetMsg((int)SysMsgID.TPlsInputGID);
        }

        /// <summary>
        /// active OnActivityEnable
        /// 1.detect show teacher name delegate
        /// 2.show player GID
        /// 3.show teacher name
        /// 4.show explanation
        /// </summary>
        public override void OnActivityEnable()
        {
            // Registered on every enable and assigned rather than added, so this panel replaces
            // whatever showTeacherName handler was set before.
            SingletonBase<Player>.Instance.PlayerActivity.showTeacherName = ShowAddTeacherMsg;
            ShowPlayerGID();
            ShowTeacherName();
            ShowExplanation();
            // Runs after the labels are filled. It only hides the input group and button, and
            // nothing in this class sets them active again.
            CheckHadTeacher();
        }

        /// <summary>
        /// 是否已經有老師
        /// </summary>
        private void CheckHadTeacher()
        {
            if (SingletonBase<Player>.Instance.PlayerFriend.IshadTeacher)
            {
                CloseAddTeacherBtnAndGroup();
            }
        }

        /// <summary>
        /// 關閉新增老師的按鈕和該群組
        /// </summary>
        private void CloseAddTeacherBtnAndGroup()
        {
            _addTeacherIdGroup.SetActive(false);
            _btnDetermine.SetActive(false);
        }

        private void ShowPlayerGID()
        {
            string gid = SingletonBase<Player>.Instance.PlayerInfo.GID;
            _playerGIDLable.text = gid.ToString();
        }

        private void ShowTeacherName()
        {
            string _teacherGID = SingletonBase<Player>.Instance.PlayerFriend.teacherGID;
            // A null GID clears the label. A GID not yet present in the friend data leaves the
            // label holding its previous text.
            if (_teacherGID == null)
            {
                _labelBindingFriendName.text = string.Empty;
                return;
            }
            if (SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(_teacherGID))
            {
                string _teacherName = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[_teacherGID].NickName;
                _labelBindingFriendName.text = _teacherName;
            }
        }

        private void ShowExplanation()
        {
     

            // The count fills the first placeholder of the explanation message.
            int apprenticeQuantity = SingletonBase<Player>.Instance.PlayerFriend.apprenticeQuantity;
            _labelExplan.text = string.Format(SysMsg.GetMsgText(SysMsgID.TBestFriendExplan), apprenticeQuantity);
        }

        public void OnInputNickNameChange()
        {
        }

        public void OnNickNameSubmit()
        {
        }

        /// <summary>
        /// 新增老師的按鈕按下去
        /// </summary>
        private void OnCheckTeacherName(GameObject _addTeacherBtn)
        {
            SingletonBase<Player>.Instance.PlayerFriend.CheckTeacherName(_inputaAddBestFriendId.value);
            // The check request goes out first, and the coroutine then waits for its reply to land
            // in the friend data. The coroutine gets the input value as it was at click time.
            StartCoroutine(WaitTimeShowCheckTeacherName(_inputaAddBestFriendId.value));
        }

        /// <summary>
        /// coroutine :ack:C_FRIEND_CHECKEXIST_ACK
        /// </summary>
        private IEnumerator WaitTimeShowCheckTeacherName(string _gid)
        {
            // Polls once per frame with no timeout. If the GID never appears, the loop runs until
            // this component is disabled or destroyed, which stops its coroutines.
            while (!SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(_gid))
            {
                yield return null;
            }
            string _teacherName = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[_gid].NickName;
            // OnAddTeacher is the confirm callback, so the add request is sent only if the player
            // accepts the notice.
            SingletonBase<SceneManager>.Instance.ShowNoticeMsg(SysMsgID.CheckAddTeacher, 0f, OnAddTeacher, null, _teacherName);
        }

        /// <summary>
        /// 送請求去蓋老師
        /// </summary>
        private void OnAddTeacher()
        {
            // Reads the input field again at confirm time, so an edit made while the notice is
            // open changes which GID is sent.
            SingletonBase<Player>.Instance.PlayerFriend.SendAddTeacher(_inputaAddBestFriendId.value);
        }

        /// <summary>
        /// : ok C_FRIEND_ADD_OK
        /// delegate
        /// </summary>
        private void ShowAddTeacherMsg()
        {
            StartCoroutine(WaitTimeShowMsg());
        }

        /// <summary>
        /// coroutine :ok (C_FRIEND_ADD_OK)
        /// </summary>
        private IEnumerator WaitTimeShowMsg()
        {
            // Unlike the check coroutine, this one re-reads the key from the input field on every
            // frame instead of capturing it at start.
            while (!SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(_inputaAddBestFriendId.value))
            {             
                yield return null;
            }
            string _bestFriednNickName = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[_inputaAddBestFriendId.value].NickName;
            _labelBindingFriendName.text = _bestFriednNickName;
            SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.MsgTeacherName, 0f,null, _bestFriednNickName);
            // Storing teacherGID lets ShowTeacherName resolve the name now and on later enables,
            // before the input controls are hidden.
            SingletonBase<Player>.Instance.PlayerFriend.teacherGID = _inputaAddBestFriendId.value;
            ShowTeacherName();
            CloseAddTeacherBtnAndGroup();
        }
    }
}

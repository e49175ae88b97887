/*
 * Drives the friend page: it shows the player's own GID, the friend count as a number and as a bar
 * filled out of 100, four reward tags, a field for adding a friend by ID, and a Facebook invite
 * button. Start runs once to hook up the two buttons, fill in the GID and colour the Facebook
 * button. OnEnable refreshes the count and the tags each time the page is shown. The value-change
 * handler keeps the typed ID in UIDplayerType, and the submit handler reads it back to send the
 * add-friend request.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core;
using Game.Core.Common;
using Game.Gui;
using Game.Play;
using Game.Core.Web;
using Game.Option.Friend;
using Game.Gui.Panel;

namespace Game.Gui.Panel
{
	public class FriendPage_3 : MonoBehaviour
	{
		#region Private Members
		[SerializeField]
		private GameObject _btnTypeIn;
		[SerializeField]
		private GameObject _btnFbFriends;
		[SerializeField]
		private UILabel _myUIDLabel;
		[SerializeField]
		private UILabel _friendNumLabel;
		[SerializeField]
		private UILabel _friendgidLabel;
		[SerializeField]
		private UIProgressBar _friendNumProBar;
		[SerializeField]
		private FriendNumberTag[] _friendNumTag;
		
		[SerializeField]
		private string UID;
		private string UIDplayerType ;
		private Color grey = new Color(0.55f,0.55f,0.55f);
		
		/// <summary>
		/// Four threshold and reward pairs, rebuilt by InitFriendNumTag on every enable.
		/// </summary>
		private FriendNumberTagData[] datas = new FriendNumberTagData[4];
		#endregion

		private void Start()
		{
			UIEventListener.Get(_btnTypeIn).onClick = OnTypeInBtnClick;
			UIEventListener.Get(_btnFbFriends).onClick = OnBtnFbFriendsClick;
			SetMyUID();
			CheckLoginType();
		}
		
		private void OnEnable()
		{
			InitFriendNumTag();
			SetFriendNum(SingletonBase<Player>.Instance.PlayerFriend.FriendNum);
			// Because this is cleared, a reopened page sends nothing until new text is typed.
			UIDplayerType = string.Empty;
		}
		
		private void SetFriendNum(uint _i)
		{
			_friendNumLabel.text = _i.ToString();
			// Fraction of 100 friends: for example, 30 friends gives 0.3, and 100 friends fills
			// the bar.
			float _value = (float)_i/(100f);
			_friendNumProBar.value = _value;
			SetFriendNumTag(_i);
		}
		
		private void SetFriendNumTag(uint _i)
		{
		}
		
		private void InitFriendNumTag()
		{
			datas[0] = new FriendNumberTagData();
			datas[0].FriendNum= 10;
			datas[0].Reward= 100000;
			
			datas[1] = new FriendNumberTagData();
			datas[1].FriendNum= 30;
			datas[1].Reward= 500000;
			
			datas[2] = new FriendNumberTagData();
			datas[2].FriendNum= 80;
			datas[2].Reward= 1000000;
			
			datas[3] = new FriendNumberTagData();
			datas[3].FriendNum= 100;
			datas[3].Reward= 2000000;
			
			// Tag a gets datas[a], so the inspector array must hold at most four tags.
			for(int a=0;a<_friendNumTag.Length;a++)
			{
				_friendNumTag[a].SetTagData(datas[a]);
			}
		}
		
		
		private void CheckLoginType()
		{
			// White marks the button as usable and grey marks it as off; OnBtnFbFriendsClick makes
			// the same login check before acting.
			if(SingletonBase<Player>.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
			{
				_btnFbFriends.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
				_btnFbFriends.transform.GetChild(1).GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				_btnFbFriends.transform.GetChild(0).GetComponent<UISprite>().color = grey;
				_btnFbFriends.transform.GetChild(1).GetComponent<UISprite>().color = grey;
			}
		}
		
		private void SetMyUID()
		{
			_myUIDLabel.text =SingletonBase<Player>.Instance.PlayerInfo.GID;
		}
		
		public void OnTypeInBtnClick(GameObject btn)
		{
			// Raises the field's own submit instead of sending directly, so the button goes
			// through the same submit handling as the input.
			_friendgidLabel.gameObject.GetComponent<UIInput>().Submit();
		}
		
		public void OnFriendUIDValueChange()
		{
			UIDplayerType = UIInput.current.value;
		}
		
		public void OnFriendUIDSubmit()
		{
			// The field is cleared first; OnFriendUIDValueChange has already copied the ID to send
			// into UIDplayerType.
			UIInput.current.value = null;
			if(UIDplayerType == string.Empty)
			{
				return;
			}
			SingletonBase<Player>.Instance.PlayerFriend.SendAddFriend(UIDplayerType);
			Debug.Log(UIDplayerType);
		}
		
		public void OnBtnFbFriendsClick(GameObject btn)
		{
			// Clicks are ignored for any login that is not Facebook.
			if(SingletonBase<Player>.Instance.PlayerWeb.WebType != DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
				return;
			
			var options = new Dictionary<string, string>(){ 
				{ "message", "Come play with me in MHR!" }};
			FacebookCombo.showDialog("apprequests", options);
		}
	
	}
}

/*
 * A single ranking row: it shows one entry's name, head image, level, money, score and rank, and,
 * for the local player's row, a highlight and a reward button. Awake records where the row was
 * placed in the scene and then hides it. The ranking pages call ShowThis(true) and InitFriend on
 * each filled row, and for rows below the top three they also call SetRank and SetIsMe. InitFriend
 * reads the local player's own profile when the entry's GID matches theirs. For any other entry it
 * uses the extended rank data looked up by that GID.
 */
using UnityEngine;
using Game.Common;
using Game.Core.Common;

public class FriendRankListBase : MonoBehaviour 
{
	public int id;
	[SerializeField] private UILabel _names;
	[SerializeField] private UILabel _level;
	[SerializeField] private UILabel _moneyLabel;
	[SerializeField] private UILabel _maxWinLabel;
	[SerializeField] private UILabel _rankLabel;
	[SerializeField] private UILabel _describeLabel;
	[SerializeField] private UITexture _headFB; 
	[SerializeField] private UISprite _icon;
	[SerializeField] private UISprite _bg;
	[SerializeField] private GameObject _groupGetReward;
	[SerializeField] private GameObject _btnGetReward;
	/// <summary>
	/// When true, SetRank and SetIsMe return without changing anything, so the row keeps the rank
	/// text and background it was given in the scene.
	/// </summary>
	public bool isTop;
	
	/// <summary>
	/// Holds the visible position captured in Awake; ShowThis(true) moves the row back here.
	/// </summary>
	private Vector3 showPos = new Vector3();	
	private Game.Play.Rank.RankData _rankData;
	private int _rankType;

	private void Awake()
    {
		// The position must be captured before ShowThis(false) below moves the row, or the hidden
		// position would be stored as the visible one.
		showPos = transform.localPosition;
		// Clears the head texture so no image shows until a profile image fetch succeeds.
		_headFB.mainTexture = null;
		_groupGetReward.SetActive(false);
		ShowThis(false);
	}

	public void ShowThis(bool wantOpen)
    {
		if(wantOpen){
			transform.localPosition = showPos;
		}else{
			// Hides the row by moving it 5000 units up from its current local position instead of
			// deactivating it, so the GameObject and its scripts stay active.
			transform.localPosition = transform.localPosition + new Vector3(0,5000,0);
		}
	}
	public void InitFriend(Game.Play.Rank.RankData rankData, int rankType)
    {
		int _iconType = 0;
		string gid = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.GID;
		// Looked up for every entry but only read in the other-player branch.
		Game.Play.Rank.RankExData _rankExData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankExData(rankData.GID);

		if(rankData.GID == gid){
			_names.text = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.nickname;
			_iconType = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.PhotoNum;
			// Icon type 0 hides both images, 1 shows a Facebook profile picture loaded
			// asynchronously, and any other value indexes HEAD_SPRITES.
			switch(_iconType)
			{
			case 0:
				_icon.gameObject.SetActive(false);
				_headFB.gameObject.SetActive(false);
				break;
			case 1:
				_icon.gameObject.SetActive(false);
				_headFB.gameObject.SetActive(true);
				// The callback assigns the texture only when one arrives; a null result leaves
				// whatever texture is already there.
				Facebook.instance.fetchProfileImageForUserId(SingletonBase<Game.Play.Player>.Instance.PlayerWeb.WebUid, ((Texture2D tex) =>
				{
					if (tex != null)
						_headFB.mainTexture = tex;
				}));
				break;
			default:
				_icon.gameObject.SetActive(true);
				_headFB.gameObject.SetActive(false);
				_icon.spriteName = string.Format(Game.Gui.Panel.PanelSpriteNameDefine.HEAD_SPRITES[_iconType] );
				break;
			}
			_level.text = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.lv.ToString();
			// Money is converted to an unsigned 64-bit value before display; a negative amount
			// makes the conversion throw an OverflowException.
			_moneyLabel.text = System.Convert.ToUInt64(SingletonBase<Game.Play.Player>.Instance.PlayerInfo.money).ToString();
			// For the local player, rank 0 means unranked: the description becomes the no-rank
			// message and the score label is blanked, whatever the rank type.
			if( rankData.Rank == 0 ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.RANK_NO_RANK);
				_maxWinLabel.text = string.Empty;
			}else if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_FRIEND ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.RANK_WINMONEY);
				_maxWinLabel.text = rankData.Score.ToString();
			}else if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_WORLD ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.RANK_WINPOINT);
				_maxWinLabel.text = rankData.Score.ToString();
			}else if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_DAILY_WORLD ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.DailyRankWinPoint);
				_maxWinLabel.text = rankData.Score.ToString();
			}
			
		}else{
			_names.text = _rankExData.NickName;
			// IconID is converted to an int for the switch; a value that is not numeric makes the
			// conversion throw.
			_iconType = System.Convert.ToInt32(_rankExData.IconID);
			switch(_iconType)
			{
		    case 0:
		        _icon.gameObject.SetActive(false);
		        _headFB.gameObject.SetActive(false);
		        break;
		    case 1:
		        _icon.gameObject.SetActive(false);
		        _headFB.gameObject.SetActive(true);
				Facebook.instance.fetchProfileImageForUserId(_rankExData.UID, ((Texture2D tex) =>
				{
					if (tex != null)
						_headFB.mainTexture = tex;
				}));
		        break;
		    default:
		        _icon.gameObject.SetActive(true);
		        _headFB.gameObject.SetActive(false);
		        _icon.spriteName = Game.Gui.Panel.PanelSpriteNameDefine.HEAD_SPRITES[_iconType];
		        break;
			}
			_level.text = _rankExData.Level.ToString();
			_moneyLabel.text = _rankExData.Money.ToString();
			// For other players the score is always shown, with no check for rank 0.
			_maxWinLabel.text = rankData.Score.ToString();
			if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_FRIEND ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.RANK_WINMONEY);
			}else if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_WORLD ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.RANK_WINPOINT);
			}else if( rankType == Game.Play.Rank.PlayerRank.RANK_TYPE_DAILY_WORLD ){
				_describeLabel.text = Game.Common.SysMsg.GetMsgText(SysMsgID.DailyRankWinPoint);
			}
		}

	}

	/// <summary>
	/// Rows are reused across refreshes, so both branches set the background, the rank colour and
	/// the reward group, which keeps a row from carrying over the highlight it had before.
	/// </summary>
	public void SetIsMe(bool isMe,bool isRankRewardTimeout){
		if(!isTop){
			if(isMe){
				_bg.spriteName = "bk";
				_bg.color = new Color(0.12f,0.34f,0.64f);
				_rankLabel.color = new Color(0.12f,0.34f,0.64f);
				_groupGetReward.SetActive(true);
				// The claim button appears only inside the local player's highlighted row, and
				// only when the reward-timeout flag passed in is true.
				if(isRankRewardTimeout){
					_btnGetReward.SetActive(true);
				}else{
					_btnGetReward.SetActive(false);
				}
			}else{
				_bg.spriteName = "btn_scrollbar";
				_bg.color = Color.white;
				_rankLabel.color = Color.red;
				_groupGetReward.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The label may be missing on some rows, so a null label is skipped; rank 0 shows "???", and
	/// any other value shows the number.
	/// </summary>
	public void SetRank(int _rank){
		if(_rankLabel == null)
			return;
		if(!isTop){
			if(_rank == 0){
				_rankLabel.text = "???";
			}else{
				_rankLabel.text = _rank.ToString();
			}	
		}
	}

	/// <summary>
	/// Exposes the claim button so a page can attach its own click handler to it.
	/// </summary>
	public GameObject GetBtnGetReward(){
		return _btnGetReward;
	}
}

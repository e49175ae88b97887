/*
 * Shows one friend's nickname and head image together with a message that carries the player's own
 * rank. SetRankExData hides the object when given null. Otherwise it stores the friend data and
 * rank, then refreshes the nickname, the rank message and the head image in that order. The head
 * image is chosen inside a coroutine that first waits for the sprite's atlas to be assigned.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Design.Table;
using Game.Play.Friend;
using UnityEngine;
using System.Collections;

namespace Game.Option.Rank
{
	/// <summary>
	/// 好友排行
	/// </summary>
	public class GroupRankUp : MonoBehaviour
	{
		/// <summary>
		/// 暱稱
		/// </summary>
		[SerializeField]
		private UILabel _nickNameLabel;
		/// <summary>
		/// 好友排行的排名顯示
		/// </summary>
		[SerializeField]
		private UILabel _rankLabel;
		/// <summary>
		/// 頭像圖
		/// </summary>
		[SerializeField]
		private UISprite _headSprite;
		/// <summary>
		/// 頭像圖
		/// </summary>
		[SerializeField]
		private UITexture _headTexture;
		/// <summary>
		/// 顯示好友資料
		/// </summary>
		private FriendData _data;
		/// <summary>
		/// 我的排名
		/// </summary>
		private uint _myRank;

		/// <summary>
		/// 設定資訊
		/// </summary>
		/// <param name="data">FriendData</param>
		/// <param name="rank">自己的排名</param>
		public void SetRankExData(FriendData data, uint rank)
		{
			// A null friend hides the whole object, and the stored data and rank are left
			// unchanged.
			if (data == null)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);

			_data = data;
			_myRank = rank;

			// Runs after _data and _myRank are stored, because each update step reads those
			// fields.
			UpdateDetail();
		}

		/// <summary>
		/// 更新詳細資料
		/// </summary>
		private void UpdateDetail()
		{
			UpdateNickName();
			UpdateRank();
			UpdateHeadIcon();
		}

		/// <summary>
		/// 更新暱稱
		/// </summary>
		private void UpdateNickName()
		{
			_nickNameLabel.text = _data.NickName;
		}

		/// <summary>
		/// 更新排行
		/// </summary>
		private void UpdateRank()
		{
			// Rank 0 or a missing label leaves the rank text unchanged.
			if (_rankLabel == null || _myRank == 0)
				return;

			// The message is fetched from the design table by MyRankUp and receives the rank as
			// format argument 0.
			var msg = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.MyRankUp);	
			var rank = string.Format(msg, _myRank);
			_rankLabel.text = rank;
		}

		/// <summary>
		/// 更新頭像圖
		/// </summary>
		private void UpdateHeadIcon()
		{
			// Both images are cleared first so the previous friend's head does not stay visible
			// while the coroutine waits.
			_headSprite.spriteName = string.Empty;
			_headTexture.mainTexture = null;
			StartCoroutine("SetHeadIcon");
		}

		private IEnumerator SetHeadIcon()
		{
			// Polls every 0.2 seconds and does not continue until the sprite has an atlas.
			while(_headSprite.atlas == null){
				yield return new WaitForSeconds( 0.2f );
			}
			switch (_data.IconNumber)
			{
			case 0:
				_headSprite.spriteName = string.Empty;
				_headTexture.mainTexture = null;
                break;

			case 1:
				_headSprite.spriteName = string.Empty;
				// For icon type 1, the texture is replaced only if the profile fetch returns a
				// texture; the sprite stays blank.
				Facebook.instance.fetchProfileImageForUserId(_data.UID, ((Texture2D tex) =>
				{
					if (tex != null)
						_headTexture.mainTexture = tex;
				}));
                break;

			default:
                _headTexture.mainTexture = null;
				// Any icon number other than 0 or 1 is used directly as an index into
				// HEAD_SPRITES.
				_headSprite.spriteName = string.Format(Game.Gui.Panel.PanelSpriteNameDefine.HEAD_SPRITES[_data.IconNumber]);
                break;
			}
		}
	}
}

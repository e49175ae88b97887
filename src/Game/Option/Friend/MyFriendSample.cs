/*
 * Fills one friend row from the player's cached friend data, or shows a dimmed blank row when that
 * friend is not cached. UpdateFriendSample reads the FriendData for a gid and passes each value
 * through a property whose setter also writes the matching label or avatar. GID has to be set
 * before HeadIconID, because that setter looks the friend up again by _gid to fetch a Facebook
 * picture. SetEmptySample and UpdateFriendSample each undo the other's colours, so one row can be
 * reused for friends who are present and absent.
 */
using UnityEngine;
using System;
using Game.Gui;
using Game.Core.Web;
using Game.Gui.Panel;
using Game.Common;
using Game.Core;
using Game.Core.Design;
using Game.Core.Common;
using Game.Play;
using Game.Play.Friend;
using Design=Game.Design.Table;
using Play = Game.Play.Player;

namespace Game.Option.Friend
{
	public class MyFriendSample : MonoBehaviour {
		#region private members
		[SerializeField]private UISprite 		_headSprite;
        [SerializeField]private UITexture 	    _headTexture;
        [SerializeField]private UILabel			_nameLabel;
		[SerializeField]private UILabel			_moneyLabel;
		[SerializeField]private UILabel			_levelLabel;
        [SerializeField]private UILabel			_starTop;
        
        [SerializeField]private UISprite        _lvBgSprite;
        [SerializeField]private UISprite        _bgMid;
        [SerializeField]private UISprite        _bgStarLeft;
        [SerializeField]private UISprite        _bgStarRight;
        [SerializeField]private UISprite        _coinIcon;

        /// <summary>
        /// Backing fields for the properties below; only the GID setter leaves the UI untouched.
        /// </summary>
        private int _headIconID;
        private string _name;
		private int _level;
		private long _money;
        private string _gid;
        private bool _isApprentice;
		#endregion
		
		public void UpdateFriendSample(string gid)
        {
            // A gid that is not in the cache gets the empty look instead of a lookup by a missing
            // key.
            if (!SingletonBase<Player>.Instance.PlayerFriend.checkFriendDataExists(gid))
            {
                SetEmptySample();
                return;
            }
            FriendData _friendData = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[gid];
			// Set first, because the HeadIconID setter below reads _gid.
			GID = gid;
			Level = _friendData.Level;
			Name = _friendData.NickName;
            Money = Convert.ToInt64(_friendData.Money);

            HeadIconID = _friendData.IconNumber;
            IsApprenticeStar = _friendData.IsIApprentice;
            // Restores full colour and opacity after an earlier SetEmptySample dimmed the row.
            _lvBgSprite.color = _bgMid.color = _headSprite.color = _bgStarLeft.color = _bgStarRight.color = _coinIcon.color = Color.white;
            _lvBgSprite.alpha = _bgMid.alpha = _bgStarLeft.alpha = _bgStarRight.alpha = _coinIcon.alpha = 1f;

        }

        public void SetEmptySample()
        {
            // Half alpha dims the frames; the avatar objects keep their last state, and only the
            // text is cleared.
            _lvBgSprite.color = _bgMid.color = _headSprite.color = _bgStarLeft.color = _bgStarRight.color = _coinIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            _nameLabel.text =  string.Empty;
            _levelLabel.text = string.Empty;
			_moneyLabel.text = string.Empty;
            _starTop.text = string.Empty;
        }

        		
		/// <summary>
		/// Picks the avatar: 1 shows the friend's Facebook picture fetched by UID, 0 hides both
		/// avatars, and any other value picks an entry of HEAD_SPRITES, for example 5 shows
		/// HEAD_SPRITES[5].
		/// </summary>
		public int HeadIconID
		{
			get{return _headIconID;}
			set
			{
                _headIconID = value;
                if (_headIconID == 1)
                {
                    FriendData _friendData = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[_gid];
                    Facebook.instance.fetchProfileImageForUserId(_friendData.UID,(Texture2D tex) =>
                    {
                        // A null result keeps whatever texture was shown before.
                        if (tex != null)
                        {
                            _headTexture.mainTexture = tex;
                        }

                    });
                    // The texture object is switched on here, so the picture shows once it arrives.
                    _headTexture.gameObject.SetActive(true);
                    _headSprite.gameObject.SetActive(false);
                }
                else if (_headIconID == 0)
                {
                    _headSprite.gameObject.SetActive(false);
                    _headTexture.gameObject.SetActive(false);
                }
                else
                {
                    _headSprite.gameObject.SetActive(true);
                    _headSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[_headIconID];
                    _headTexture.gameObject.SetActive(false);
                }
			}
		}
		
		public string Name
		{
			get{return _name;}
			set
			{
				_name = value;
				_nameLabel.text = _name;
			}
		}
		
		public int Level
		{
			get{return _level;}
			set
			{
				_level= value;
				_levelLabel.text = _level.ToString();
			}
		}
		
		public long Money
		{
			get{return _money;}
			set
			{
				_money= value;
				_moneyLabel.text = _money.ToString();
			}
		}

        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// true shows "0" in the star label, and false clears it.
        /// </summary>
        public bool IsApprenticeStar
        {
            get { return _isApprentice; }
            set 
            {
                _isApprentice = value;
                if (_isApprentice)
                {
                    _starTop.text = "0";
                }
                else
                {
                    _starTop.text = string.Empty;
                }
            }
        }
    }
}

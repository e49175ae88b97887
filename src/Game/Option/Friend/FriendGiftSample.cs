/*
 * Drives one row of the gift friend list. UpdateSample fills the row from the cached data for a
 * GID, and the property setters push each change straight to the name label, check mark and label
 * tint. A GID with no cached data turns the row into an empty placeholder and skips the callback.
 * Otherwise the callback receives the choose button so the owning page can attach its click
 * handler.
 */
using UnityEngine;
using Game.Play;
using Game.Play.Friend;

namespace Game.Option.Friend
{
    public class FriendGiftSample : MonoBehaviour
    {
        [SerializeField]
        UILabel _nickNameLabel;
        [SerializeField]
        GameObject _btnClick;
        [SerializeField]
        UISprite _check;

        private bool _isChoosed;
        private string _nickName;
        private string _gid;
        /// <summary>
        /// Rows start choosable. UpdateSample never changes this, so the owner sets CanBeChoosed
        /// after each update.
        /// </summary>
        private bool _canBeChoosed = true;

        public delegate void setCallBack(GameObject btn);

        public void UpdateSample(string gid, bool isChoosed, setCallBack cb)
        {
            if (!Player.Instance.PlayerFriend.checkFriendDataExists(gid))
            {
                SetEmptySample();
                return;
            }

          
            FriendData data = Player.Instance.PlayerFriend.GetFriendData()[gid];

            IsChoosed = isChoosed;
            GID = gid;
            NickName = data.NickName;
            
            if (cb != null)
            {
                // The callback runs only for rows that have friend data.
                cb(BtnChoose);
            }
        }

        private void SetEmptySample()
        {
            IsChoosed = false;
            // Placeholder rows carry GID "-1" and the nickname text "empty", and are unchecked.
            GID = "-1";
            NickName = "empty";
        }

        #region 特性属性访问接口
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        public string NickName
        {
            get { return _nickName; }
            set { _nickName = value; _nickNameLabel.text = _nickName; }
        }
        public GameObject BtnChoose
        {
            get { return _btnClick; }
        }
        public bool IsChoosed
        {
            get { return _isChoosed; }
            set { 
                _isChoosed = value;
                // The check mark's visibility always follows the stored flag.
                _check.gameObject.SetActive(_isChoosed);
                
            }
        }
        public bool CanBeChoosed
        {
            get { return _canBeChoosed; }
            set {
                _canBeChoosed = value;
                if (_canBeChoosed)
                {
                    _nickNameLabel.color = Color.white;
                }
                else
                {
                    _nickNameLabel.color = Color.grey;
                }
            }
        }
        #endregion
    }
}

/*
 * Shows one friend-count milestone tag: a friend number and its reward, taken from a
 * FriendNumberTagData. SetTagData goes through the Data property, whose setter refreshes the
 * labels only when a different instance is assigned. SetBright and SetGrey tint whichever of the
 * four widgets are assigned and leave missing ones alone.
 */
using UnityEngine;

namespace Game.Option.Friend
{
    [SerializeField]
    public class FriendNumberTagData
    {
        /// <summary>
        /// Friend count shown in the tag's number label.
        /// </summary>
        public uint FriendNum;
        /// <summary>
        /// Reward shown in the money label.
        /// </summary>
        public ulong Reward;

        public FriendNumberTagData()
        {
            this.FriendNum = 0;
            this.Reward = 0;
        }
    }


    public class FriendNumberTag : MonoBehaviour
    {
        //-------------properties
        public FriendNumberTagData Data
        {
            get { return this._data; }
            private set
            {
                // This is a reference comparison, so passing the same instance again does not
                // refresh the labels even if its fields changed.
                if (this._data != value)
                {
                    this._data = value;
                    UpdateTag();
                }
            }
        }

        //-------------UI share properties

        [SerializeField]
        UILabel _friendNum;
        [SerializeField]
        UILabel _rewardMoney;
        [SerializeField]
        UISprite _bgSprite;
        [SerializeField]
        UISprite _coinIcon;
        //--------------data bookkeepping
        [SerializeField]
        FriendNumberTagData _data;


        //=================public methods
        public void SetBright()
        {
            // Each widget is null-checked, so tags that lack some widgets can still be tinted.
            if(_friendNum != null)
            {
                this._friendNum.color = Color.white;
            }
            if(_rewardMoney != null)
            {
                this._rewardMoney.color = Color.white;
            }
            if(_bgSprite != null)
            {
                this._bgSprite.color = Color.white;
            }
            if(_coinIcon != null)
            {
                this._coinIcon.color = Color.white;
            }
        }
        public void SetGrey()
        {
            if(_friendNum != null)
            {
                this._friendNum.color = Color.grey;
            }
            if(_rewardMoney != null)
            {
                this._rewardMoney.color = Color.grey;
            }
            if(_bgSprite != null)
            {
                this._bgSprite.color = Color.grey;
            }
            if(_coinIcon != null)
            {
                this._coinIcon.color = Color.grey;
            }

        }
        public void SetTagData(FriendNumberTagData data)
        {
            this.Data = data;
        }

        //=================UI methods
        private void UpdateTag()
        {
            // Assigning null leaves the previous text on the labels.
            if (this.Data == null)
            {
                return;
            }
            // Both numbers use the default ToString; a Reward of 1500, for example, shows "1500".
            this._friendNum.text = this.Data.FriendNum.ToString();
            this._rewardMoney.text = this.Data.Reward.ToString();
        }
    }
}

/*
 * A single day tile on the sign-in board, showing its reward amount, a shadow driven by its opened
 * flag, and a friend-day marker.
 */
using UnityEngine;

namespace Game.Option.Sign
{
    public class SignTag : MonoBehaviour
    {
        private bool Open;
        private ulong reward;

        [SerializeField]
        public GameObject Shadow;

        [SerializeField]
        private UILabel _numCtrl;

        [SerializeField]
        private UISprite _friendDay;

        public void SetFriendDay(bool isFriendDay)
        {
            _friendDay.gameObject.SetActive(isFriendDay);
        }

        private void OnOpenChange()
        {
            Shadow.SetActive(Open);
        }

        private void OnRewardChange()
        {
            _numCtrl.text = reward.ToString();
        }

        /// <summary>
        /// The property setters refresh the view and the backing fields alone do not, so set Reward
        /// and Opened through these properties. Opened set to true shows the shadow.
        /// </summary>
        public ulong Reward { get { return reward; } set { reward = value; this.OnRewardChange(); } }
        public bool Opened { get { return this.Open; } set { this.Open = value; this.OnOpenChange(); } }
    }
}

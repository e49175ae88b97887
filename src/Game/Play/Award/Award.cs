/*
 * Shows one winner announcement at a time as a popup that scales in, stays for five seconds and
 * scales out. While enabled, it installs ShowWinnerMsg as the player's UpdateWinnerMsg handler.
 * The callback it receives reports the outcome: false with the rejected data when a popup is
 * already showing, and true with null once a shown message has closed.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Core.Common;
using UnityEngine;

namespace Game.Play.Award
{
    public class Award : MonoBehaviour
    {
        [SerializeField]
        private UILabel _nickName;

        [SerializeField]
        private UILabel _winMsg;

        [SerializeField]
        private UILabel _winMoney;

        [SerializeField]
        private UISprite _bg;

        private TweenScale _tweenScale;
        private bool IsShowing { get; set; }

        void Awake()
        {
            _tweenScale = transform.GetComponent<TweenScale>();
            // Playing forward grows the popup from nothing to full size, and playing in reverse
            // shrinks it away.
            _tweenScale.from = Vector3.zero;
            _tweenScale.to = Vector3.one;
        }

        void OnEnable()
        {
            // Playing the close tween on enable starts the popup hidden and clears IsShowing when
            // it finishes, with no callback to report to.
            CloseMsg(null);
            InitDelegate();
        }

        void OnDisable()
        {
            if (GameRuntime.IsShuttingDown) return;
            UninitDelegate();
            // StopCoroutine with a name only stops coroutines started through the same string
            // overload, which is why WaitTimeClearMsg is started by name.
            StopCoroutine("WaitTimeClearMsg");
        }

        void InitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerAward.UpdateWinnerMsg = ShowWinnerMsg;
        }
        void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerAward.UpdateWinnerMsg = null;
        }

        void ShowWinnerMsg(AwardQueneData aqd, cbShowWinnerMsg cb)
        {
            // IsShowing stays true until the close tween finishes, so a message that arrives
            // during the shrink is also refused and handed back.
            if(IsShowing)
            {
                cb(false, aqd);
                return;   
            }

            ShowPanelEffect();

            StopCoroutine("WaitTimeClearMsg");
           
            _nickName.text = aqd.nickName;
            _winMsg.text = aqd.describe;
            _bg.spriteName = aqd.bgName;

            if (aqd.money > 0)
            {
                _winMoney.text = aqd.money.ToString();
            }
            else
            {
                _winMoney.text = string.Empty;
            }

            StartCoroutine("WaitTimeClearMsg", cb);
        }

        IEnumerator WaitTimeClearMsg(cbShowWinnerMsg cb)
        {
            yield return new WaitForSeconds(5.0f);
            CloseMsg(cb);
        }

        void CloseMsg(cbShowWinnerMsg cb)
        {
            ClosePanelEffect(cb);
        }

        void ShowPanelEffect()
        {
            IsShowing = true;
            // Clearing onFinished removes the close handler, which would otherwise run when this
            // forward play ends and report the message as finished.
            _tweenScale.onFinished.Clear();
            _tweenScale.PlayForward();
        }

        void ClosePanelEffect(cbShowWinnerMsg cb)
        {
            _tweenScale.onFinished.Clear();
            _tweenScale.onFinished.Add(new EventDelegate(() =>
            {
                IsShowing = false;

                if (cb != null)
                {
                    cb(true, null);
                }
            }));

            _tweenScale.PlayReverse();
        }

    }
}

/*
 * Drives a sliding option bar whose buttons each open a named sub-scene of the current scene, plus
 * "teaching again", which resets tutorial progress and switches to the lobby. On every enable it
 * refreshes the mail badge from the player's notify data and registers for later mail-count
 * changes. It also replays the scale tween and resets the scroll view. While the tween plays, it
 * hides all but the last four children of the button parent; a coroutine re-enables them once the
 * tween stops. Callbacks set on the player singleton while enabled are cleared again on disable.
 */
using UnityEngine;
using System.Collections;

using Game.Core.Gui.Panel;
using Game.Core.Common;
using Game.Play;

namespace Game.Gui.Panel
{
    public class PanelOptionBar : PanelBase
    {
        #region UnityEditor

        [SerializeField]
        GameObject _btnTeachingAgain;
        [SerializeField]
        GameObject _btnGameExplain;
        [SerializeField]
        GameObject _btnMail;
        [SerializeField]
        GameObject _btnOption;
        [SerializeField]
        GameObject _btnSign;
        [SerializeField]
        GameObject _btnCallUs;
        [SerializeField]
        GameObject _btnBulletin;
        [SerializeField]
        GameObject _btnQuest;
        [SerializeField]
        GameObject _notifyMail;
        [SerializeField]
        GameObject _notifyQuest;
        [SerializeField]
        TweenScale _ScaleTweenEffect;
        [SerializeField]
        UIScrollView _scrollView;
        [SerializeField]
        GameObject _optionBtnParent;
        [SerializeField]
        GameObject _btnVip;

        #endregion

        protected override void OnPanelAwake()
        {
        }

        protected override void OnPanelStart()
        {
            // Each UIEventListener.onClick is assigned with =, so it replaces any previous handler
            // on that button rather than adding one.
            UIEventListener.Get(_btnTeachingAgain).onClick = OnTeachingAgain;
            UIEventListener.Get(_btnGameExplain).onClick = OnGameExplain;
            UIEventListener.Get(_btnMail).onClick = OnMailBtnClick;
            UIEventListener.Get(_btnOption).onClick = OnOptionBtnClick;
            UIEventListener.Get(_btnSign).onClick = OnSignBtnClick;
            UIEventListener.Get(_btnCallUs).onClick = OnCallUsBtnClick;
            UIEventListener.Get(_btnBulletin).onClick = OnBulletinBtnClick;
            UIEventListener.Get(_btnVip).onClick = OnOpenVip;
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            // Called once with the current count so the badge is right immediately, then
            // registered so later count changes also reach it; the callback field holds one
            // delegate, so this replaces any other listener.
            OnNotifyMail(SingletonBase<Player>.Instance.PlayerNotify.MailNotifySum);
            SingletonBase<Player>.Instance.PlayerNotify.onNotifyMail = OnNotifyMail;
            // Resetting before PlayForward makes the tween restart from its start scale on every
            // enable instead of staying at its end state.
            _ScaleTweenEffect.ResetToBeginning();
            _ScaleTweenEffect.PlayForward();
            _scrollView.ResetPosition();
            // Must follow PlayForward, because the coroutine it starts waits on the tween
            // component being active and enabled.
            FixScaleEffect();
        }

        protected override void OnPanelDisable()
        {
            // Clearing the shared callbacks keeps the player singleton from calling into this
            // panel while it is hidden; the quest callback is cleared here as well.
            SingletonBase<Player>.Instance.PlayerNotify.onNotifyMail = null;
            SingletonBase<Player>.Instance.PlayerQuest.onReachQuest = null;
            // Stopped by name because it was started by name; only string-started coroutines can
            // be stopped this way.
            StopCoroutine("WaitTimeOpenAllBtn");
        }

        protected override void OnPanelDestroy()
        {
        }

        /// <summary>
        /// 開啟時會遇到tweenScale效果會有問題;先關部分按鈕再開
        /// </summary>
        private void FixScaleEffect()
        {
            foreach (Transform trans in _optionBtnParent.transform)
            {
                // Keeps only the last four children visible; e.g. with 10 children, sibling
                // indexes 0 to 5 are hidden and 6 to 9 stay shown.
                if (trans.GetSiblingIndex() < _optionBtnParent.transform.childCount - 4)
                {
                    trans.gameObject.SetActive(false);
                }
            }
            StartCoroutine("WaitTimeOpenAllBtn");
        }

        IEnumerator WaitTimeOpenAllBtn()
        {
            // Polls once per frame until the tween component stops being active and enabled.
            while (_ScaleTweenEffect.isActiveAndEnabled)
            {
                yield return null;
            }
            foreach (Transform trans in _optionBtnParent.transform)
            {
                // Turns on every child, including the four that were never hidden.
                trans.gameObject.SetActive(true);
            }
        }


        private void OnTeachingAgain(GameObject btn)
        {
            // Resets tutorial progress to step 1 and flags a replay before switching to the lobby
            // scene.
            SingletonBase<Player>.Instance.PlayerTeaching.isTeachingDone = false;
            SingletonBase<Player>.Instance.PlayerTeaching.nowStep = 1;
            SingletonBase<Player>.Instance.PlayerTeaching.showTeachingAgain = true;
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.SwitchScene("lobby", true);
        }

        private void OnGameExplain(GameObject btn)
        {
            // Like the handlers below, ignores the clicked object and asks the current scene to
            // switch to a sub-scene by name.
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("game_explain");
        }

        private void OnMailBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("mail");
        }

        private void OnOptionBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("option");
        }

        private void OnSignBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("sign");
        }

        private void OnCallUsBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("contactUs");
        }

        private void OnBulletinBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("bulletin");
        }

        private void OnOpenVip(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("vip");
        }

        private void OnQuestBtnClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("quest");
        }

        private void OnNotifyMail(int sum)
        {
            // A positive count shows the badge with its label emptied, so it acts as a plain
            // marker; zero or a negative count hides it.
            if (sum > 0)
            {
                _notifyMail.SetActive(true);
                _notifyMail.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            else
            {
                _notifyMail.SetActive(false);
            }
        }

        private void OnNitifyQuest(int id)
        {

            // Same badge rule as mail, keyed on a positive id.
            if (id > 0)
            {
                _notifyQuest.SetActive(true);
                _notifyQuest.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            else
            {
                _notifyQuest.SetActive(false);
            }
        }
    }
}

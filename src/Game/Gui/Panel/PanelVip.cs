/*
 * Shows a horizontal carousel of VIP levels along with the player's payment progress toward the
 * next level. On awake it binds the buttons and the UICenterOnChild and scroll callbacks, and
 * clamps the starting level into 1..MaxVipLevel. On enable it registers InitOrUpdatePanel as
 * PlayerVip.onUpdateVipInfo, fills the progress bar, labels and icon, creates one VipSample per
 * level the first time, and centers on the player's level at the end of the frame. OnCenter keeps
 * _numShowing in step with the centered sample and hides the arrow at each end. _canClick locks
 * the arrow buttons until a centering or drag finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Gui.Panel;
using Game.Play;
using Game.Option.Vip;
using Game.Common;
using Game.Core.Common;
using Game.Core.Scene;

namespace Game.Gui.Panel{

    public class PanelVip : PanelBase
    {
        [SerializeField]
        private GameObject _btnClose;
        [SerializeField]
        private GameObject _btnScrollLeft;
        [SerializeField]
        private GameObject _btnScrollRight;
        [SerializeField]
        private GameObject _vipSample;
        [SerializeField]
        private GameObject _btnPayment;               
        [SerializeField]
        private UIScrollView _scollView;
        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private UIProgressBar _vipProgressBar;
        [SerializeField]
        private UILabel _vipProgressBarLabel;
        [SerializeField]
        private UILabel _vipDescribeLabel;     
        [SerializeField]
        private UILabel _vipIconSpriteNum;
        [SerializeField]
        private UISprite _vipIconSprite;

        /// <summary>
        /// Level of the sample the carousel is centered on. Every assignment from the arrows or
        /// from the player's level is clamped into 1..MaxVipLevel.
        /// </summary>
        private int _numShowing;
        /// <summary>
        /// Starts false, so the arrows do nothing until the first OnSpringFinish. Each arrow press
        /// sets it false again until motion ends.
        /// </summary>
        private bool _canClick;

        /// <summary>
        /// Maps each level to its sample. Entries persist across enables, so each level is created
        /// only once.
        /// </summary>
        private Dictionary<int, VipSample> _vipLv2VipSampleDic;

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClose).onClick = OnCloseBtnClick;
            UIEventListener.Get(_btnPayment).onClick = OnBtnPaymentClick;
            UIEventListener.Get(_btnScrollLeft).onClick = OnScollLeftBtnClick;
            UIEventListener.Get(_btnScrollRight).onClick = OnScollRightBtnClick;

            _vipLv2VipSampleDic = new Dictionary<int, VipSample>();

            _scollView.GetComponent<UICenterOnChild>().onFinished = OnSpringFinish;
            _scollView.GetComponent<UICenterOnChild>().onCenter = OnCenter;
            _scollView.onDragFinished = OnSpringFinish;
            _numShowing = SingletonBase<Player>.Instance.PlayerVip.VipLevel;
            // Level 0 clamps to 1 because no sample exists for level 0.
            _numShowing = Mathf.Clamp(_numShowing, 1, PlayerVip.MaxVipLevel);

            uipanel = gameObject.GetComponent<UIPanel>();
        }
        float timer = 0;
        
        private UIPanel uipanel;

        protected override void OnPanelStart()
        {
            
        }
        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            InitDelegate();
            InitOrUpdatePanel();
        }

        protected override void OnPanelDisable()
        {
            UninitDelegate();

        }

        protected override void OnPanelDestroy()
        {

        }

        private void InitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerVip.onUpdateVipInfo = InitOrUpdatePanel;
        }

        private void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerVip.onUpdateVipInfo = null;
        }

        private void InitOrUpdatePanel()
        {

            // If the carousel shows a different level from the player's, the panel is made fully
            // transparent. OnSpringFinish restores it once centering ends.
            if (_numShowing != Mathf.Clamp(SingletonBase<Player>.Instance.PlayerVip.VipLevel, 1, PlayerVip.MaxVipLevel))
            {
                uipanel.alpha = 0f;
            }
                

            int _nowPayedUSD = SingletonBase<Player>.Instance.PlayerVip.PayedUSD;
            int _needPayUSD = SingletonBase<Player>.Instance.PlayerVip.NeedPayUSD;
            int _vipLv = SingletonBase<Player>.Instance.PlayerVip.VipLevel;


            if (_vipLv == PlayerVip.MaxVipLevel)
            {
                // At the top level the bar is full and the label shows only the amount paid.
                _vipProgressBar.value = (float)_nowPayedUSD/(float)_nowPayedUSD;
                _vipProgressBarLabel.text = string.Format("{0}",_nowPayedUSD);
                _vipDescribeLabel.text = string.Empty;
            }
            else
            {
                // Paid 30 of 100 gives a bar value of 0.3 and the label "30/100". The description
                // then receives the remaining 70 and the next level, current level plus 1.
                _vipProgressBar.value = (float)_nowPayedUSD / (float)_needPayUSD;
                _vipProgressBarLabel.text = string.Format("{0}/{1}", _nowPayedUSD, _needPayUSD);
                _vipDescribeLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.VIP_BAR_DES), (_needPayUSD-_nowPayedUSD), _vipLv+1);
            }
                     

            // Level 0 gets the "btn_Vip_g" sprite with no number, and any higher level gets
            // "btn_Vip_p" with its number.
            if (_vipLv == 0)
            {
                _vipIconSpriteNum.text = string.Empty;
                _vipIconSprite.spriteName = "btn_Vip_g";
            }
            else
            {
                _vipIconSpriteNum.text = _vipLv.ToString();
                _vipIconSprite.spriteName = "btn_Vip_p";
            }

            for (int i = 1; i <= PlayerVip.MaxVipLevel; ++i)
            {
                // Skipping existing levels lets onUpdateVipInfo and repeated enables call this
                // again without creating duplicate samples.
                if (_vipLv2VipSampleDic.ContainsKey(i))
                    continue;

                VipSample _aVipSample = CreateVipSample();
                _aVipSample.VipLevel = i;
                _vipLv2VipSampleDic.Add(i, _aVipSample);
            }
            _grid.enabled = true;

            StartCoroutine("CenterOnVipLevelLately");


        }

        /// <summary>
        /// Re-reads and clamps the player's level at the end of the frame and centers on that
        /// sample. Every level from 1 to MaxVipLevel has a sample by then, so the lookup succeeds.
        /// </summary>
        private IEnumerator CenterOnVipLevelLately()
        {
            yield return new WaitForEndOfFrame();
            _numShowing = SingletonBase<Player>.Instance.PlayerVip.VipLevel;
            _numShowing = Mathf.Clamp(_numShowing, 1, PlayerVip.MaxVipLevel);

            _scollView.centerOnChild.CenterOn(_vipLv2VipSampleDic[_numShowing].transform);
        }

        private VipSample CreateVipSample()
        {
            GameObject _newVipSample = (GameObject)Instantiate(_vipSample);
            _newVipSample.transform.parent = _grid.transform;
            _newVipSample.transform.localScale = Vector3.one;
            return _newVipSample.GetComponent<VipSample>();
        }

        
        /// <summary>
        /// Children without a VipSample are ignored. Right is hidden at MaxVipLevel and left at
        /// level 1, and each arrow is toggled only when its state actually has to change.
        /// </summary>
        private void OnCenter(GameObject go)
        {
            if (go.GetComponent<VipSample>() == null)
                return;

            _numShowing = go.GetComponent<VipSample>().VipLevel;

            if (_numShowing == PlayerVip.MaxVipLevel && _btnScrollRight.activeInHierarchy)
            {
                _btnScrollRight.SetActive(false);
            }
            else if (_numShowing != PlayerVip.MaxVipLevel && !_btnScrollRight.activeInHierarchy)
            {
                _btnScrollRight.SetActive(true);
            }

            if (_numShowing == 1 && _btnScrollLeft.activeInHierarchy)
            {
                _btnScrollLeft.SetActive(false);
            }
            else if (_numShowing != 1 && !_btnScrollLeft.activeInHierarchy)
            {
                _btnScrollLeft.SetActive(true);
            }

        }

        /// <summary>
        /// Used both for UICenterOnChild finishing and for drag finishing, so either one unlocks
        /// the arrows and restores visibility.
        /// </summary>
        private void OnSpringFinish()
        {
            _canClick = true;
            uipanel.alpha = 1f;

        }

        private void OnCloseBtnClick(GameObject btn)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("vip");
        }

        private void OnBtnPaymentClick(GameObject btn)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment");
        }

        /// <summary>
        /// At level 1 the clamp keeps the value at 1 and the same sample is centered again. The
        /// right arrow is the mirror case at MaxVipLevel.
        /// </summary>
        private void OnScollLeftBtnClick(GameObject btn)
        {
            if (_canClick)
            {
                _canClick = false;
                _numShowing--;
                _numShowing = Mathf.Clamp(_numShowing, 1, PlayerVip.MaxVipLevel);
                _scollView.centerOnChild.CenterOn(_vipLv2VipSampleDic[_numShowing].transform);
            }
        }

        private void OnScollRightBtnClick(GameObject btn)
        {

            
            if (_canClick)
            {
                _canClick = false;
                _numShowing++;
                _numShowing = Mathf.Clamp(_numShowing, 1, PlayerVip.MaxVipLevel);
                _scollView.centerOnChild.CenterOn(_vipLv2VipSampleDic[_numShowing].transform);
            }

        }
    }
}

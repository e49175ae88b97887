/*
 * Runs a scripted betting tutorial driven by the shared PlayerTeaching.nowStep counter. Each time
 * the panel is enabled it registers ShowNowStepEffect as the teaching step callback, waits until
 * every child sprite has an atlas, builds a mock gamble board only at step 3, shows the overlay
 * for the current step, and reports completion at step 10. Bet buttons, the horse info button and
 * the determine button each move the step forward only at particular step values and ignore clicks
 * at any other step. Every step reparents the mask, message and arrow under anchor children named
 * Step_N, so the scene must provide one such child per step.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Gamble;
using Game.Play;
using Game.Play.Teaching;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelTeaching : PanelBase
    {

        /// <summary>
        /// Fetched from the data container in OnPanelAwake and used only to play the add-bet sound.
        /// </summary>
        private GambleSound _gambleSound;

        /// <summary>
        /// The mask, teaching message and study arrow objects are moved under a new anchor child on
        /// every step change.
        /// </summary>
        [SerializeField]
        private GameObject _maskObj;
        [SerializeField]
        private GameObject _teachingObj;
        [SerializeField]
        private GameObject _studyArrowObj;
        [SerializeField]
        private GameObject _gamblePanelObj;
        /// <summary>
        /// Raised 51 units while the determine button is visible and put back at the origin
        /// otherwise.
        /// </summary>
        [SerializeField]
        private GameObject _groupExplainObj;
        
        [SerializeField]
        private Transform _maskAnchor;
        [SerializeField]
        private Transform _teachingMsgAnchor;
        [SerializeField]
        private Transform _studyArrowAnchor;     
        /// <summary>
        /// Every direct child becomes a bet button. Each child's name must have the bet index as
        /// its third '_'-separated part, e.g. "Btn_Bet_12".
        /// </summary>
        [SerializeField]
        private GameObject _oddBetBtnObjParent;
        [SerializeField]
        private GameObject _btnDetermine;
        [SerializeField]
        private UILabel _teachingLabel;
        [SerializeField]
        private UILabel _nickName;
        [SerializeField]
        private UILabel _playerMoneyLabel;
        [SerializeField]
        private UILabel _horseInfoSessionLabel;

        /// <summary>
        /// Balance shown on the tutorial board. It starts at 10000 and each accepted bet takes off
        /// 5000, so the two bet steps bring it to 0.
        /// </summary>
        private int teachingMoney = 10000;        

        /// <summary>
        /// Waits one frame at a time until every UISprite under the panel has an atlas. It then
        /// sets up the board, shows the overlay for the current step, and checks for completion, in
        /// that order.
        /// </summary>
        private IEnumerator InitPanel()
        {
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                // The loop stays on one sprite until its atlas is set and only then moves on, so
                // it finishes only after all sprites are ready.
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
            CheckIsGoToTeachingScene();
            int _nowStep = SingletonBase<Player>.Instance.PlayerTeaching.nowStep;
            ShowNowStepEffect(_nowStep);
            CheckTeachingIsDone();
        }

        protected override void OnPanelAwake()
        {
            // Click handlers are bound once here, while the step delegate is re-bound on every
            // enable.
            ButtonEventInit();
            _gambleSound = SingletonBase<Core.Data.DataContainerManager>.Instance.GetDataContainer<GambleSound>();
        }

        protected override void OnPanelStart()
        {
            
        }

        protected override void OnPanelEnable()
        {
            InitDelegate();
            // Restarted on every enable, so the board and overlay are rebuilt each time the panel
            // is shown.
            StartCoroutine(InitPanel());
        }

        protected override void OnPanelDisable()
        {
            UninitDelegate();
        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelDestroy()
        {

        }

        /// <summary>
        /// Stores ShowNowStepEffect in PlayerTeaching so code holding that delegate can refresh
        /// this panel. UninitDelegate clears it on disable so it no longer points at this panel.
        /// </summary>
        private void InitDelegate()
        {
            //顯示節點訊息
            SingletonBase<Player>.Instance.PlayerTeaching.showStepEffect = ShowNowStepEffect;
        }

        private void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerTeaching.showStepEffect = null;
        }

        /// <summary>
        /// Moves the overlay pieces and sets the message from stepNum. The determine button state
        /// is then read from nowStep rather than from the argument.
        /// </summary>
        private void ShowNowStepEffect(int stepNum)
        {
            MoveToAnchorBeChild(stepNum);

            ShowTeachingLabelMsg(stepNum);

            SetDetermineBtnActiveAndExplainPlace();
        }

        private void MoveToAnchorBeChild(int stepNum)
        {
            // Step 4, for example, looks up a child named "Step_4" under each of the three
            // anchors.
            string newAnchorName = string.Format("Step_{0}", stepNum);
            
            _maskObj.transform.parent = _maskAnchor.FindChild(newAnchorName);

            _teachingObj.transform.parent = _teachingMsgAnchor.FindChild(newAnchorName);

			_studyArrowObj.transform.parent = _studyArrowAnchor.FindChild(newAnchorName);

            // Setting transform.parent keeps the world position, so each object is zeroed
            // afterwards to sit exactly on its anchor at unit scale.
            ResetTransform(_maskObj);
            ResetTransform(_teachingObj);
            ResetTransform(_studyArrowObj);
        }

        private void ResetTransform(GameObject theObj)
        {
            theObj.transform.localPosition = Vector3.zero;
            theObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            theObj.transform.localScale = Vector3.one;
        }

        private void ShowTeachingLabelMsg(int stepNum)
        {
            // TEACHING_MSG_INDEX is indexed by step number and needs an entry for every step that
            // is shown.
            int _msgIndex = PlayerTeachingDefine.TEACHING_MSG_INDEX[stepNum];
            _teachingLabel.text = Common.SysMsg.GetMsgTextByIndex(_msgIndex);
        }

        /// <summary>
        /// Only step 3 builds the mock gamble board. Every other step hides it.
        /// </summary>
        private void CheckIsGoToTeachingScene()
        {
            if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 3)
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.waiting, false);
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                _gamblePanelObj.SetActive(true);
                SingletonBase<Player>.Instance.PlayerTeaching.SendStartTeaching();

                // The bet unit of 5000 is the same amount DoAddBet takes off teachingMoney.
                SingletonBase<GambleData>.Instance.SetBetValue(5000);

				SingletonBase<Player>.Instance.PlayerInfo.gameType = 2;

                // GambleDataInit runs after the bet value and gameType are set. ShowOdds must
                // follow InitOdds because it looks up all 21 odds keys that InitOdds writes.
                SingletonBase<GambleData>.Instance.GambleDataInit();
                ClearTheBet();
                InitOdds();
                ShowOdds();

               

                ShowPlayerNickName();
                ShowThePanelMoney();

                // Fixed display values for the tutorial board. horseNumber is cleared first so
                // entering step 3 again does not append a second set.
                SingletonBase<GambleData>.Instance.willWinMoney = 200000;

                SingletonBase<GambleData>.Instance.horseNumber.Clear();
                SingletonBase<GambleData>.Instance.horseNumber.Add(83);
                SingletonBase<GambleData>.Instance.horseNumber.Add(69);
                SingletonBase<GambleData>.Instance.horseNumber.Add(3);
                SingletonBase<GambleData>.Instance.horseNumber.Add(19);
                SingletonBase<GambleData>.Instance.horseNumber.Add(37);
                SingletonBase<GambleData>.Instance.horseNumber.Add(52);

                int _nowDay = DateTime.Now.Day;
                int _nowMonth = DateTime.Now.Month;
                SingletonBase<GambleData>.Instance.jpmoney = 435789;
				
                // Two-digit month and day followed by a fixed suffix: 7 March gives "0307001004".
                _horseInfoSessionLabel.text = string.Format("{0:00}{1:00}001004", _nowMonth, _nowDay);
            }
            else
            {
                _gamblePanelObj.SetActive(false);
            }
        }
        
        /// <summary>
        /// Acts only at step 5 (moves to 6) or step 7 (moves to 8). At any other step the click
        /// does nothing, so no money is taken and no bet is recorded. The step is advanced before
        /// the bet is recorded.
        /// </summary>
        private void DoAddBet(GameObject btnObj)
        {
            if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 5)
            {
                SingletonBase<Player>.Instance.PlayerTeaching.GoToTeachingStep(6);
            }
            else if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 7)
            {
                SingletonBase<Player>.Instance.PlayerTeaching.GoToTeachingStep(8);
            }
            else
            {
                return;
            }

            teachingMoney-=5000;
            ShowThePanelMoney();

			// "Btn_Bet_12" splits into "Btn", "Bet" and "12". A name with fewer than three parts
			// throws here.
			string _btnName = btnObj.name.Split(new char[] {'_'})[2];

            int _betButtonIndex = Convert.ToInt32(_btnName);

			_gambleSound.PlayAddBetSound();

            string _betType;
            // Indices 1 to 6 are single horses. Larger indices are two-digit pairs, e.g. 12 gives
            // tens digit 1 and units digit 2, so "1|2". These are the same keys InitOdds writes.
            if (_betButtonIndex > 6)
            {
                _betType = string.Format("{0}|{1}", _betButtonIndex / 10 % 10, _betButtonIndex % 10);
            }
            else
            {
                _betType = _betButtonIndex.ToString();
            }

            SingletonBase<GambleData>.Instance.AddBetInputButton(_betType);

            // 下注金額

            int _betMoney = SingletonBase<GambleData>.Instance.bets[_betType.ToString()];

			//已下注且在面板上显示
			string headString = string.Format("Btn_Bet_{0}", _betButtonIndex);
			// The label path is built from the parsed index, so the button must sit under
			// Group_Gamble/Group_AllBet with the name Btn_Bet_N.
			string searchHead = string.Format("Group_Gamble/Group_AllBet/{0}", headString);
			GameObject _head = transform.FindChild(searchHead).gameObject;
			UILabel _betLabel = _head.transform.FindChild("Label_BetMoney").GetComponent<UILabel>();
			_betLabel.text = _betMoney.ToString();

        }

		/// <summary>
		/// Step 3 moves to 4 and step 4 moves to 5. Clicks at other steps are ignored.
		/// </summary>
		public void ClickHorseInfo(GameObject btnObj)
		{
			if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 3)
			{
				SingletonBase<Player>.Instance.PlayerTeaching.GoToTeachingStep(4);
			}
            else if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 4)
            {
                SingletonBase<Player>.Instance.PlayerTeaching.GoToTeachingStep(5);
            }
		}

        /// <summary>
        /// Handles step 6 (preloads the scene and moves to 7), step 8 (switches to the racing
        /// scene) and step 10 (finishes the tutorial). These are exactly the steps at which
        /// SetDetermineBtnActiveAndExplainPlace shows this button.
        /// </summary>
        private void OnDetermine(GameObject btnObj)
        {
			if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 6)
			{
                ///裡面已經有判斷過會不會preload了
                #region ChangeScene
                if (!SingletonBase<SceneManager>.Instance.CurScene.IsPreloading)
                {
                    SingletonBase<SceneManager>.Instance.CurScene.Preload();
                }
                #endregion
                
                SingletonBase<Player>.Instance.PlayerTeaching.GoToTeachingStep(7);
            }
            else if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 8)
            {               
                SingletonBase<SceneManager>.Instance.SwitchScene("racing", true);
            }
            else if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 10)
            {
                // The step is reset to 0 before the teaching subscene is switched.
                SingletonBase<Player>.Instance.PlayerTeaching.nowStep = 0;
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("teaching");
                // When showTeachingAgain is set, it is cleared and the method returns, skipping
                // the nickname, activity, sign and bulletin subscenes.
                if (SingletonBase<Player>.Instance.PlayerTeaching.showTeachingAgain)
                {
                    SingletonBase<Player>.Instance.PlayerTeaching.showTeachingAgain = false;
                    return;
                }
                 
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_nickname");
                SingletonBase<Player>.Instance.PlayerActivity.showInvitationcode = true;

                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("activity", true);

                // Sign and bulletin are shown only when the player settings ask for them, each
                // checked separately.
                if (SingletonBase<Player>.Instance.PlayerSetting.ShouldShowSign)
                    SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("sign", true);
                if (SingletonBase<Player>.Instance.PlayerSetting.ShouldShowBulletin)
                    SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("bulletin", true);
            }
        }

        /// <summary>
        /// Called at the end of InitPanel, so SendTeachingDone runs every time the panel is enabled
        /// at step 10.
        /// </summary>
        private void CheckTeachingIsDone()
        {
            if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 10)
            {
                SingletonBase<Player>.Instance.PlayerTeaching.SendTeachingDone();
            }
        }

        #region Button Event
        /// <summary>
        /// Iterating a Transform visits only its direct children, so only those get DoAddBet.
        /// </summary>
        private void ButtonEventInit()
        {
            foreach (Transform child in _oddBetBtnObjParent.transform)
            {
                UIEventListener.Get(child.gameObject).onClick = DoAddBet;
            }

			UIEventListener.Get(_btnDetermine).onClick = OnDetermine;
        }
        #endregion

        #region Button Logic
        /// <summary>
        /// Resets all 21 bet labels (6 single and 15 pair) to "0". Every path must exist, or
        /// FindChild returns null and GetComponent throws.
        /// </summary>
        public void ClearTheBet()
        {
            // 清空下注紀錄
            for(int head = 1; head <= 6; ++head)
            {
                string headString = string.Format("Group_Gamble/Group_AllBet/Btn_Bet_{0}/Label_BetMoney", head);
                UILabel _betLabel = transform.FindChild(headString).GetComponent<UILabel>();
                _betLabel.text = "0";
            }

            // headNumber below footwidth gives each unordered pair once: 1-2 to 1-6, then 2-3 and
            // so on up to 5-6, which is 15 names.
            for (int headNumber = 1; headNumber <= 5; ++headNumber)
            {
                for (int footwidth = headNumber + 1; footwidth <= 6; ++footwidth)
                {
                    // Pair button names join the digits with no separator, e.g. "Btn_Bet_12",
                    // while the odds keys use "1|2".
                    string headString = string.Format("Group_Gamble/Group_AllBet/Btn_Bet_{0}{1}/Label_BetMoney", headNumber, footwidth);
                    UILabel _betLabel = transform.FindChild(headString).GetComponent<UILabel>();
                    _betLabel.text = "0";
                }
            }
        }

        
        /// <summary>
        /// Builds the 21 keys "1" to "6" and "1|2" to "5|6" and gives each a random odd between 5
        /// and 40 rounded to one decimal, e.g. 17.346 becomes 17.3.
        /// </summary>
        private void InitOdds()
        {
            // 隨機賠率(隨機範圍5 - 40)
            List<string> _horseNumbList = new List<string>();
            for(int i = 0; i < 6; i++)
            {
                string horseNumb = (i + 1).ToString();
                _horseNumbList.Add(horseNumb);
            }
            for(int head = 1; head <= 5; head++)
            {
                for(int side = head + 1; side <= 6; side++)
                {
                    string tmp = string.Format("{0}|{1}", head, side);
                    _horseNumbList.Add(tmp);
                }
            }

            for (int i = 0; i < _horseNumbList.Count; i++)
            {
                double pro = UnityEngine.Random.Range(5f, 40f);
                SingletonBase<GambleData>.Instance.odds[_horseNumbList[i]] = (float)Math.Round(pro, 1);
            }

            // These two keys are overwritten after the loop, so they always get the fixed values
            // whatever the random draw was.
            SingletonBase<GambleData>.Instance.odds["1"] = (float)11.8;
            SingletonBase<GambleData>.Instance.odds["1|2"] = (float)28.2;
        }

        /// <summary>
        /// Reads back the same 21 keys InitOdds writes. A missing key throws KeyNotFoundException.
        /// </summary>
        private void ShowOdds()
        {
            for (int head = 1; head <= 6; head++)
            {
                string headString = string.Format("Group_Gamble/Group_AllBet/Btn_Bet_{0}/Label_Odd", head);
                UILabel _oddsLabel = transform.FindChild(headString).GetComponent<UILabel>();
                string _horseIndex = string.Format("{0}", head);
                float _odds = SingletonBase<GambleData>.Instance.odds[_horseIndex];
                _oddsLabel.text = _odds.ToString();
            }

            for (int head = 1; head <= 5; head++)
            {
                for (int side = head + 1; side <= 6; side++)
                {
                    string headString = string.Format("Group_Gamble/Group_AllBet/Btn_Bet_{0}{1}/Label_Odd", head, side);
                    UILabel _oddsLabel = transform.FindChild(headString).GetComponent<UILabel>();
                    string _horseIndex = string.Format("{0}|{1}", head, side);
                    float _odds = SingletonBase<GambleData>.Instance.odds[_horseIndex];
                    _oddsLabel.text = _odds.ToString();
                }
            }
        }

        /// <summary>
        /// The determine button shows only at steps 6, 8 and 10, which are the steps OnDetermine
        /// handles.
        /// </summary>
        private void SetDetermineBtnActiveAndExplainPlace()
        {
            if (SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 6
                || SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 8
                || SingletonBase<Player>.Instance.PlayerTeaching.nowStep == 10)
            {
                _btnDetermine.SetActive(true);

                _groupExplainObj.transform.localPosition = new Vector3(0f, 51f, 0f);
            }
            else
            {
                _btnDetermine.SetActive(false);

                _groupExplainObj.transform.localPosition = Vector3.zero;
            }

		}

		public void ShowPlayerNickName()
		{
            
            // The nickname label shows a fixed system message, not the player's own name.
            _nickName.text = SysMsg.GetMsgTextByIndex(369);
		}

		/// <summary>
		/// After the two bet steps the label shows 10000, then 5000, then 0.
		/// </summary>
		public void ShowThePanelMoney()
		{
            _playerMoneyLabel.text = teachingMoney.ToString();
		}


		#endregion
	}
}

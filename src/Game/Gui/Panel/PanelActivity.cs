/*
 * Drives a scrolling list of activity buttons and the detail panel for the selected activity. On
 * enable it hooks its own ActivityMsgBoxInit into the player's activity data through the
 * updateActivityDay delegate, waits for sprite atlases, then asks that data to open activities.
 * Each callback sets an activity's date range, creates or refreshes its button, and on the first
 * and last call picks the visible panel and finishes the list layout. The left and right arrows
 * step the scroll bar in small timed increments and share the movecount counter with the
 * drag-finished handler. On disable all generated buttons are destroyed.
 */
using System;
using UnityEngine;
using Game.Activity;

namespace Game.Gui.Panel
{
    public class PanelActivity : Core.Gui.Panel.PanelBase
    {
        [SerializeField]
        private Transform _activityBtnCreateAnchor;

        [SerializeField]
        private UIScrollView _scrollViewActivityBtn;

        [SerializeField]
        private UISlider _activityProcessBar;

        /// <summary>
        /// Set to the callback count plus one for the extra button added on the last callback; 5 or
        /// fewer hides both scroll arrows.
        /// </summary>
        private int totalActivityBtnQuantity;

        [SerializeField]
        private UILabel _msgPanelTital;

        [SerializeField]
        private GameObject _btnClose;

        [SerializeField]
        private GameObject _btnPayment;

        [SerializeField]
        private GameObject _activityBtnBase;

        [SerializeField]
        private GameObject[] _activityMsgPanels;

        [SerializeField]
        private GameObject _activityBtnLeft;

        [SerializeField]
        private GameObject _activityBtnRight;

        /// <summary>
        /// Step counter for MoveScrllView, reset to 0 when a scroll run ends.
        /// </summary>
        private int movecount = 0;

        protected override void OnPanelAwake()
        {
            this.ButtonEventInit();
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            // Hooked before InitPanel starts so callbacks raised by TryToOpenActivity reach
            // ActivityMsgBoxInit.
            this.InitDelegate();
            this.StartCoroutine(this.InitPanel());
            _scrollViewActivityBtn.onDragFinished = new UIScrollView.OnDragNotification(this.OnDragFinish);
        }

        protected override void OnPanelDisable()
        {
            this.ClearAllActivityBtn();
        }

        protected override void OnPanelDestroy()
        {
        }

        /// <summary>
        /// Checks each child sprite in turn and yields a frame while its atlas is still null, so UI
        /// work only happens once every atlas is set.
        /// </summary>
        private System.Collections.IEnumerator InitPanel()
        {
            var _sprites = base.gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
            _msgPanelTital.text = string.Empty;
            this.closeAllMsgPanel();
            Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.TryToOpenActivity();            
        }

        private void InitDelegate()
        {
            Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.updateActivityDay = this.ActivityMsgBoxInit;
        }

        private void UninitDelegate()
        {
            Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.updateActivityDay = null;
        }

        #region ScrollActivity
        private void OnDragFinish()
        {
            // Exact 0 and 1 compares work for arrow scrolling because MoveScrllView clamps to
            // those values; a drag that stops just short of an end shows both arrows.
            float theValue = _activityProcessBar.value;
            if (theValue == 0f)
            {
                _activityBtnLeft.SetActive(false);
                _activityBtnRight.SetActive(true);
            }
            else if (theValue == 1f)
            {
                _activityBtnLeft.SetActive(true);
                _activityBtnRight.SetActive(false);
            }
            else
            {
                _activityBtnLeft.SetActive(true);
                _activityBtnRight.SetActive(true);
            }
            // Runs last so a short list hides both arrows whatever the scroll position.
            this.CheckTotalActivityQuantity();
        }

        private void CheckTotalActivityQuantity()
        {
            if (totalActivityBtnQuantity <= 5)
            {
                _activityBtnLeft.SetActive(false);
                _activityBtnRight.SetActive(false);
            }
        }
        #endregion

        #region CreateActivityBtn
        /// <summary>
        /// Splits packed dates by integer division; for 1234567 the year is 123, the month 45 and
        /// the day 67.
        /// </summary>
        private void ActivityMsgBoxInit(int nowOrder,int totalOrder, int activityId, int startYYMMDay, int endYYMMDay, bool showRedPoint)
        {
            int startYear = startYYMMDay / 10000;
            int startMonth = (startYYMMDay % 10000) / 100;
            int startDay = startYYMMDay % 100;
            int endYear = endYYMMDay / 10000;
            int endMonth = (endYYMMDay % 10000) / 100;
            int endDay = endYYMMDay % 100;

            // activityId indexes _activityMsgPanels directly, so it must be below the array
            // length.
            ActivityMsgBoxBase theActivityMsgBox = this._activityMsgPanels[activityId].GetComponent<ActivityMsgBoxBase>();
            if (theActivityMsgBox != null)
            {
                theActivityMsgBox.SetActivityDay(startYear, startMonth, startDay, endYear, endMonth, endDay);
            }

            this.CreateActivityBtn(activityId, showRedPoint);

            // When this flag is set the call only refreshes dates and the button, clears the flag
            // and returns before panel selection and list completion.
            if (Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.isGetRewardCheckRedPoint)
            {
                Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.isGetRewardCheckRedPoint = false;
                return;
            }

            // The first callback chooses the panel shown by default.
            if (nowOrder == 1)
            {
                this.ShowActivityMsgTital(activityId);
                this.ShowActivityMsgPanel(activityId);
            }

            // The last callback adds button 8, relays out the grid, resets the scroll, and reports
            // "activity" done to the current scene.
            if (nowOrder == totalOrder)
            {
                this.CreateActivityBtn(8, false);
                _activityBtnCreateAnchor.GetComponent<UIGrid>().Reposition();
                _scrollViewActivityBtn.ResetPosition();

                //--GUIMessge Notify the scene Activity Btn is done--
                Core.Common.SingletonBase<Core.Scene.SceneManager>.Instance.CurScene.SubSceneIsDone("activity");
                //do sometings I need to do when I initial the activity System have done.
                this._activityBtnLeft.SetActive(false);
                // Right arrow starts visible because the list has just been reset to its start.
                this._activityBtnRight.SetActive(true);
                // Example: 5 callbacks give 6 buttons, which keeps the arrows; 4 give 5, which
                // hides them.
                totalActivityBtnQuantity = totalOrder + 1;
                this.CheckTotalActivityQuantity();                

                if (Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.showInvitationcode)
                {
                    if (totalActivityBtnQuantity > 5)
                    {
                        // Scrolls to the end only when there are enough buttons for scrolling to
                        // matter; entry 8 is shown either way.
                        this.StartCoroutine(this.MoveScrllView(1f, 5));
                    }
                    this.ShowActivityMsgTital(8);
                    this.ShowActivityMsgPanel(8);
                }
            }
        }
        #endregion

        #region ButtonEvent - init
        private void ButtonEventInit()
        {
            UIEventListener.Get(_btnClose).onClick = this.ClosePanel;
            UIEventListener.Get(_btnPayment).onClick = this.OpenPaymentPanel;
            UIEventListener.Get(_activityBtnLeft).onClick = this.MoveScrollLeft;
            UIEventListener.Get(_activityBtnRight).onClick = this.MoveScrollViewRight;
        }

        private void ClearAllActivityBtn()
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // the anchor does not disturb the loop.
            foreach (Transform _btnObj in _activityBtnCreateAnchor)
            {
                GameObject.Destroy(_btnObj.gameObject);
            }
        }

        private void CreateActivityBtn(int activityNum, bool showRedPoint)
        {
            // The "Btn_Activity_N" name is how the button is found again and how
            // OnChangeActivityMsgPanel recovers N.
            string btnObjName = string.Format("{0}{1}", "Btn_Activity_", activityNum);

            GameObject _newbtn;
            // Reusing an existing child means repeated callbacks for the same activity update one
            // button instead of adding duplicates.
            if (this.CheckBtnObjIsExit(btnObjName) == true)
            {
                _newbtn = _activityBtnCreateAnchor.FindChild(btnObjName).gameObject;
            }
            else
            {
                _newbtn = GameObject.Instantiate(_activityBtnBase) as GameObject;
                _newbtn.name = btnObjName;
                _newbtn.transform.parent = _activityBtnCreateAnchor;
                _newbtn.transform.localScale = Vector3.one;
            }

            //set the btn message
            int msgId = (int)Play.activity.PlayerActivityDefine.ACTIVITY_NAME[activityNum];
            string msg = Core.Common.SingletonBase<Core.Design.DesignTableManager>.Instance.GetDesignTable<Design.Table.SysMsgDesignTable>().GetMsg(msgId);
            // The template must contain children named Label_Tital, Sprite_RedPoint and
            // Sprite_Background.
            _newbtn.transform.FindChild("Label_Tital").GetComponent<UILabel>().text = msg;

            //set the red point should be shown or not
            _newbtn.transform.FindChild("Sprite_RedPoint").gameObject.SetActive(showRedPoint);

            //change the btn sprite looking 
            string btnBGSpriteName = Play.activity.PlayerActivityDefine.SPRITE_NAME_ACTIVITY_BTN_BG[activityNum];
            _newbtn.transform.FindChild("Sprite_Background").GetComponent<UISprite>().spriteName = btnBGSpriteName;

            //add the btn event func
            UIEventListener.Get(_newbtn).onClick = this.OnChangeActivityMsgPanel;
        }

        /// <summary>
        /// Looks for a direct child with that name and turns the Transform's Unity null check into
        /// a bool.
        /// </summary>
        private bool CheckBtnObjIsExit(string btnObjName)
        {
            Transform findBtn = _activityBtnCreateAnchor.FindChild(btnObjName);
            if (findBtn)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Panel Event
        private void MoveScrollLeft(GameObject btnObj)
        {
            this.StartCoroutine(this.MoveScrllView(-1f, 5));
        }

        private void MoveScrollViewRight(GameObject btnObj)
        {
            this.StartCoroutine(this.MoveScrllView(1f, 5));
        }

        /// <summary>
        /// Moves the bar by moveValue / moveTime per step with a 0.02 s wait before each one. Every
        /// step starts the next until movecount passes moveTime, so moveTime 5 gives 6 steps: from
        /// 0 with moveValue 1 the bar hits 1 after 5 steps and the sixth stays clamped. It then
        /// resets the counter and updates the arrows through OnDragFinish.
        /// </summary>
        private System.Collections.IEnumerator MoveScrllView(float moveValue, int moveTime)
        {
            yield return new WaitForSeconds(0.02f);
            float _onceMoveValue = moveValue / moveTime;
            float _finalValue = this._activityProcessBar.value + _onceMoveValue;
            this._activityProcessBar.value = Mathf.Clamp(_finalValue, 0f, 1f);
            this.movecount++;
            if (this.movecount <= moveTime)
            {
                this.StartCoroutine(this.MoveScrllView(moveValue, moveTime));
            }
            else
            {
                this.movecount = 0;
                this.OnDragFinish();
            }
        }

        private void ClosePanel(GameObject btnObj)
        {
            Core.Common.SingletonBase<Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("activity");
            // Clearing the flag means a later list build does not jump straight to entry 8 again.
            Core.Common.SingletonBase<Play.Player>.Instance.PlayerActivity.showInvitationcode = false;
        }

        private void OpenPaymentPanel(GameObject btnObj)
        {
            Core.Common.SingletonBase<Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment");
        }

        private void OnChangeActivityMsgPanel(GameObject btnObj)
        {
            // For "Btn_Activity_3" the split gives "Btn", "Activity", "3", so element 2 parses to
            // 3.
            string[] btnObjNameArray = btnObj.name.Split('_');
            string btnActivityNumString = btnObjNameArray[2];
            int btnActivityNum = Convert.ToInt32(btnActivityNumString);

            this.ShowActivityMsgTital(btnActivityNum);
            this.ShowActivityMsgPanel(btnActivityNum);
        }

        private void ShowActivityMsgTital(int btnActivityNum)
        {
            int msgId = (int)Play.activity.PlayerActivityDefine.ACTIVITY_MSG_T_NAME[btnActivityNum];
            string msg = Core.Common.SingletonBase<Core.Design.DesignTableManager>.Instance.GetDesignTable<Design.Table.SysMsgDesignTable>().GetMsg(msgId);
            this._msgPanelTital.text = msg;
        }

        private void ShowActivityMsgPanel(int btnActivityNum)
        {
            // Hides every panel first so only one is active, and calls OnActivityEnable after
            // activation.
            this.closeAllMsgPanel();
            this._activityMsgPanels[btnActivityNum].SetActive(true);

            ActivityMsgBoxBase theActivityMsgBox = _activityMsgPanels[btnActivityNum].GetComponent<ActivityMsgBoxBase>();
            if (theActivityMsgBox != null)
            {
                theActivityMsgBox.OnActivityEnable();
            }
        }

        private void closeAllMsgPanel()
        {
            foreach (GameObject panel in _activityMsgPanels)
            {
                // Unity's bool check skips empty or destroyed slots in the array.
                if (panel)
                {
                    panel.SetActive(false);
                }
            }           
        }
        #endregion
    }
}

/*
 * Base for activity panels that list one reward entry per day of an activity. Once every child
 * sprite has an atlas, the panel registers CheckRewardAndCreatObj as PlayerActivity's
 * creatActivityReward handler, and it clears that handler on disable. PlayerActivity then calls
 * the handler once per reward. Each call turns the reward's day order into a month and day from
 * the start date stored by SetActivityDay, scales progress through SetUIShowValue, picks a button
 * state, and creates or updates a child under _msgAnchor. The call whose order equals the total
 * then repositions the grid, moves claimed and overdue entries to the end and resets the scroll
 * view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Play;
using Game.Design;
using Game.Design.Table;
using Game.Common;
namespace Game.Activity
{
    public abstract class ActivityMsgBoxBase : MonoBehaviour
    {
        /// <summary>
        /// _msgAnchor must carry a UIGrid, because ReSetGrid fetches it on every call.
        /// </summary>
        [SerializeField]
        protected Transform _msgAnchor;//建立禮包的母體
        [SerializeField]
        protected UIScrollView _scrollViewReward;


        //-----活動時間-----
        protected int _startYear;
        /// <summary>
        /// The start and end date fields stay 0 until SetActivityDay runs. Every date calculation
        /// below reads them, so SetActivityDay has to run before rewards arrive.
        /// </summary>
        protected int _startMonth;
        protected int _startDay;
        protected int _endYear;
        protected int _endMonth;
        protected int _endDay;


        [SerializeField]
        protected UILabel _labelActivityDay;
        [SerializeField]
        protected GameObject _msgBase;

        void OnEnable()
        {
            // Registration waits for the atlases, so the reward handler is not set during the
            // frames spent waiting.
            StartCoroutine(WaitUISpriteIsReady());
        }

        void OnDisable()
        {
            // Skips touching the Player singleton while the game is shutting down.
            if(GameRuntime.IsShuttingDown)
                return;

            // Assigns null rather than removing only this handler, so disabling any panel clears
            // whichever handler is current.
            UninitDelegate();
        }

        /// <summary>
        /// 確認可以套入圖片
        /// </summary>
        private IEnumerator WaitUISpriteIsReady()
        {
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            // Waits on the sprites one at a time. A sprite whose atlas is never set keeps the
            // coroutine waiting and the handler unregistered.
            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
            InitDelegate();
        }
        public virtual void OnActivityEnable()
        { }

        /// <summary>
        /// 綁定代理監聽
        /// </summary>
        protected void InitDelegate()
        {
            // Plain assignment, so the most recently enabled panel receives all rewards.
            SingletonBase<Player>.Instance.PlayerActivity.creatActivityReward = CheckRewardAndCreatObj;
        }

        /// <summary>
        /// 解除代理監聽
        /// </summary>
        protected void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerActivity.creatActivityReward = null;
        }

        /// <summary>
        /// 傳入要秀出來的禮包資料，並檢查是否已經有禮包，確認顯示時間
        /// </summary>
        virtual protected void CheckRewardAndCreatObj(int nowOrder, int totalOrder,
                                                        int rewardId, int rewardOrder,
                                                        int rewardType1, int rewardQuanitiy1,
                                                        int rewardType2, int rewardQuanitiy2,
                                                        int rewardType3, int rewardQuanitiy3,
                                                        int nowProgress, int progressMax, bool hasBeenGetReward)
        {
            //--------抓時間--------
            int rewardMonth = CalculateRewardMonth(rewardOrder);
            int rewardDay = CalculateRewardDay(rewardOrder);
            // Progress is scaled before both GetRewardState and CreateRewardItem, so the state
            // comparison and the shown text use the same units.
            nowProgress = SetUIShowValue(nowProgress);
            progressMax = SetUIShowValue(progressMax);
            //--------檢查按鈕狀態，目前尚不用送true--------
            int rewardState = GetRewardState(rewardOrder, hasBeenGetReward, nowProgress, progressMax);

            CreateRewardItem(rewardMonth, rewardDay, rewardId, rewardType1, rewardQuanitiy1, rewardType2, rewardQuanitiy2, rewardType3, rewardQuanitiy3, nowProgress, progressMax, rewardState);

            // The finishing steps run only on the call whose nowOrder equals totalOrder. If that
            // call never comes, the entries stay unsorted.
            if (nowOrder == totalOrder)
            {
                ReSetGrid();
                RankingRewardOrder();
                // Resetting the scroll view last fits it to the final, sorted layout.
                _scrollViewReward.ResetPosition();
            }
        }

        /// <summary>
        /// 子類別可override方法，設定UI顯示的值${ActivityPaymentEveryDay}, 百分比接過來要*100
        /// </summary>
        protected virtual int SetUIShowValue(int value)
        {
            // The base returns the value unchanged. Subclasses rescale it;
            // ActivityPaymentEveryDay, for example, divides by 100.
            return value;
        }

        /// <summary>
        /// 計算簽到應該是哪個月份
        /// </summary>
        /// <param name="rewardOrder">第幾天的意思</param>
        protected int CalculateRewardMonth(int rewardOrder)
        {
            // rewardOrder is one-based, so order 1 is the start day. Example: start 28 September,
            // order 5 gives day 32, which is above September's 30, so the month becomes 9 % 12 + 1
            // = 10. A December start rolls over to 1.
            int month = 0;
            // 當下累積天數
            int rewardDay = _startDay + rewardOrder - 1;
            // 這個月有多少天
            int monthMaxDay = GetMonthMaxDay(_startMonth);
            // Any day past the start month's length is placed in the following month.
            if (rewardDay > monthMaxDay)
            {
                month = _startMonth % 12 + 1;
            }
            else
            {
                month = _startMonth;
            }
            return month;
        }

        /// <summary>
        /// 計算應該是這個月的第幾日要開啟
        /// </summary>
        protected virtual int CalculateRewardDay(int rewardOrder)
        {
            // Same example: day 32 minus September's 30 gives 2, so order 5 from 28 September
            // shows as day 2.
            int rewardDay = _startDay + rewardOrder - 1;
            int monthMaxDay = GetMonthMaxDay(_startMonth);
            if (rewardDay > monthMaxDay)
            {
                rewardDay = rewardDay - monthMaxDay;
            }
            return rewardDay;
        }

        /// <summary>
        /// 設定按鈕顯示狀態
        /// </summary>
        protected int GetRewardState(int rewardOrder, bool hasBeenGetReward, int nowProgress, int progressMax)
        {
            // Compares against the device's local clock.
            int nowMonth = System.DateTime.Now.Month;
            int nowDay = System.DateTime.Now.Day;
            //此日期
            int rewardMonth = CalculateRewardMonth(rewardOrder);
            // Uses the non-virtual GetRealRewardDay, so a subclass override of CalculateRewardDay
            // changes the shown day but not the state.
            int rewardDay = GetRealRewardDay(rewardOrder);
            // Months are flattened to two-digit year times 12 plus month so that a year boundary
            // still compares in order. December 2014 gives 14 * 12 + 12 = 180.
            int nowMonthIndex = System.DateTime.Now.Year % 100 * 12 + nowMonth;
            // A reward month below the start month must lie in the following year. Example: start
            // 30 December 2014, order 3 falls on 1 January, giving 15 * 12 + 1 = 181. That is
            // above 180, so while it is still December the entry gets state 4.
            int rewardMonthIndex = (rewardMonth < _startMonth ? _startYear + 1 : _startYear) % 100 * 12 + rewardMonth;


            // States produced: 1 when claimed; 3 for a past month or past day; 4 for a later month
            // or a day after tomorrow; 2 for tomorrow. On the day itself the state is 5 while
            // progress is below the maximum and 0 once it is reached.
            int rewardState = 0;
            if (hasBeenGetReward)          //已領獎
            {
                rewardState = 1;
            }
            else if (rewardMonthIndex < nowMonthIndex)//非本月過期
            {
                rewardState = 3;
            }
            else if (rewardMonthIndex > nowMonthIndex)//非本月
            {
                rewardState = 4;
            }
                //------本月一般情況(尚未領獎)
            else if (rewardDay < nowDay) //已過期 ${這邊日期檢查要看起始日期}
            {
                rewardState = 3;
            }
            else if (rewardDay == nowDay + 1) //明天
            {
                // Example in the current month with today the 15th: day 14 gives 3, day 16 gives 2
                // and day 17 gives 4. Day 15 gives 5 at 300/500 and 0 at 500/500.
                rewardState = 2;
            }
            else if (rewardDay > nowDay + 1) //非本月
            {
                rewardState = 4;
            }
            else if (rewardDay == nowDay)    //當天
            {
                if (nowProgress < progressMax)
                {
                    rewardState = 5;
                }
                else
                {
                    rewardState = 0;
                }
            }
            return rewardState;
        }

        /// <summary>
        /// 依照區間取得正確日期
        /// </summary>
        protected int GetRealRewardDay(int rewardOrder)
        {
            int rewardDay = _startDay + rewardOrder - 1;
            int monthMaxDay = GetMonthMaxDay(_startMonth);
            if (rewardDay > monthMaxDay)
            {
                rewardDay = rewardDay - monthMaxDay;
            }
            return rewardDay;
        }


        /// <summary>
        /// 設定活動內的日期，並組字串
        /// </summary>
        public void SetActivityDay(int startYear, int startMonth, int startDay, int endYear, int endMonth, int endDay)
        {
            // Without a label the method returns before storing the dates, leaving the start and
            // end fields unchanged.
            if (_labelActivityDay == null)
                return;

            //20140904:2014/09/04
            _labelActivityDay.text = string.Format(SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.ActivityTime),
                                                   startYear, startMonth, startDay,
                                                   endYear, endMonth, endDay);
            _startYear = startYear;
            _startMonth = startMonth;
            _startDay = startDay;
            _endYear = endYear;
            _endMonth = endMonth;
            _endDay = endDay;
        }

        /// <summary>
        /// 建構子類別應override本方法，產生UI出來
        /// </summary>
        protected virtual void CreateRewardItem(int month, int dayNum, int rewardId, int rewardType1, int rewardQuanitiy1, int rewardType2, int rewardQuanitiy2, int rewardType3, int rewardQuanitiy3, int nowProgress, int progressMax, int rewardState)
        {
            // Clamps progress so an entry never receives more than its maximum; 700/500 becomes
            // 500/500.
            if (nowProgress > progressMax)
            {
                nowProgress = progressMax;
            }
            //--判斷是否建立過此物件
            string rewardObjName = string.Format("{0}_Day_Reward", dayNum);
            // Entries are named by day number only. A reward whose day number matches an existing
            // child updates that child in place instead of creating a new one.
            if (CheckObjIsExit(rewardObjName))
            {
                _msgAnchor.transform.FindChild(rewardObjName).GetComponent<ActivityRewardBase>().RewardObjInit(month, dayNum, rewardId, rewardType1, rewardQuanitiy1, rewardType2, rewardQuanitiy2, rewardType3, rewardQuanitiy3, nowProgress, progressMax, rewardState);
                return;
            }

            //---------------------------------------------------------------新增禮物------------------------------------------------------------------
            GameObject _msgObj = Instantiate(_msgBase) as GameObject;
            _msgObj.name = rewardObjName;
            // Assigning transform.parent keeps world scale, so the local scale is reset to one
            // afterwards.
            _msgObj.transform.parent = _msgAnchor;
            _msgObj.transform.localScale = Vector3.one;

            _msgObj.GetComponent<ActivityRewardBase>().RewardObjInit(month, dayNum, rewardId, rewardType1, rewardQuanitiy1, rewardType2, rewardQuanitiy2, rewardType3, rewardQuanitiy3, nowProgress, progressMax, rewardState);
            // Only newly created entries get the grid callback here. Reused entries keep the one
            // set when they were created.
            _msgObj.GetComponent<ActivityRewardBase>().resetRewardMsgParentGrid = ReSetGrid;
        }

        /// <summary>
        /// 重新排列禮包位置
        /// </summary>
        protected void ReSetGrid()
        {
            _msgAnchor.GetComponent<UIGrid>().Reposition();
        }
        /// <summary>
        /// 檢查是否有此物件
        /// </summary>
        protected bool CheckObjIsExit(string rewardObjName)
        {
            // FindChild with a plain name searches only the anchor's direct children.
            Transform tranObj = _msgAnchor.FindChild(rewardObjName);
            if (tranObj)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 根據state把表單物件掛到子節點後排序
        /// </summary>
        protected virtual void RankingRewardOrder()
        {
            // Matching entries are collected first and moved afterwards, so sibling order is not
            // changed while the anchor's children are being enumerated.
            List<Transform> childTran = new List<Transform>();

            foreach (Transform item in _msgAnchor)
            {
                ActivityRewardBase tempReward = item.GetComponent<ActivityRewardBase>();
                int rewardState = tempReward._rewardState;
                if (rewardState == Play.activity.PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET || rewardState == Play.activity.PlayerActivityDefine.REWARD_STATE_OVERDUE)
                {
                    childTran.Add(tempReward.transform);
                }
            }

            foreach (Transform temp in childTran)
            {
                // An index at the child count places the child last. Each matched entry moves to
                // the end in collection order, so claimed and overdue entries sink below the rest
                // and keep their relative order.
                temp.SetSiblingIndex(_msgAnchor.childCount);
            }

            ReSetGrid();          
        }


        /// <summary>
        /// 取得某月的天數
        /// </summary>
        protected int GetMonthMaxDay(int month)
        {
            int maxDay = 0;
            // February gets 29 days when the current device year is divisible by 4, whatever the
            // activity's year. A month outside 1 to 12 returns 0, which makes every reward day
            // count as overflow.
            switch(month)
            {
                case 1:
                    maxDay = 31;
                    break;
                case 2:
                    //閏年
                    if(DateTime.Now.Year% 4 == 0)
                    {
                        maxDay = 29;
                    }
                    else
                    {
                        maxDay = 28;
                    }
                    break;
                case 3:
                    maxDay = 31;
                    break;
                case 4:
                    maxDay = 30;
                    break;
                case 5:
                    maxDay = 31;
                    break;
                case 6:
                    maxDay = 30;
                    break;
                case 7:
                    maxDay = 31;
                    break;
                case 8:
                    maxDay = 31;
                    break;
                case 9:
                    maxDay = 30;
                    break;
                case 10:
                    maxDay = 31;
                    break;
                case 11:
                    maxDay = 30;
                    break;
                case 12:
                    maxDay = 31;
                    break;
                default:
                    maxDay = 0;
                    break;
            }
            return maxDay;
        }
    }
}

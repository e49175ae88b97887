/*
 * Tracks tutorial progress: the current step, whether the server reports the tutorial as done, and
 * a callback the UI registers to react to a step change. Start and done notices are sent through
 * CommonSendAgent.RequestAction, with both extra arguments set to 0.
 */
using Game.Common;
using Game.Core.Common;
using Game.Net;
using Game.Net.NetCmd;
using TcpNet;
using UnityEngine;

namespace Game.Play.Teaching
{
    public sealed class PlayerTeaching
    {

        public delegate void goToStepDelegate(int stepNum); //跳到教學指定step

        public goToStepDelegate showStepEffect = null;

		public bool showTeachingAgain = false;

        /// <summary>
        /// Stays true until SetTeachingIsDone applies the server's value.
        /// </summary>
        public bool isTeachingDone = true;

        public int nowStep = PlayerTeachingDefine.STEP_1_SHOW_BRALENO_TABLE_BTN;        
        

        public PlayerTeaching()
        {

        }   

        public void GoToTeachingStep(int stepNum)
        {
            // The step is stored before the callback runs, so a handler that reads nowStep already
            // sees the new step.
            nowStep = stepNum;
            if (showStepEffect != null)
            {
                showStepEffect(stepNum);
            }
        }
        
        public void SetTeachingIsDone(int serverSendNum)
        {
            // Any value other than TEACHING_IS_DONE_TRUE (1) counts as not done; for example, 2
            // sets false.
            if (serverSendNum == PlayerTeachingDefine.TEACHING_IS_DONE_TRUE)
            {
                isTeachingDone = true;
            }
            else
            {
                isTeachingDone = false;
            }
        }

        #region 與server溝通

        public void SendStartTeaching()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_START_TEACHING, 0, 0);            
        }
            
        
        public void SendTeachingDone()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TEACHING_DONE, 0, 0);   
        }
        #endregion
    }
}

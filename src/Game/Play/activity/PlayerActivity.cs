/*
 * Sends activity requests and turns activity responses into delegate calls. Each Try method sends
 * the same action type with a different act type: open with 0, switch with an activity id, and
 * claim one reward with its reward id. Each On method reads packet fields in a fixed order and
 * passes them to its subscribed delegate; with no subscriber the data is dropped.
 * isGetRewardCheckRedPoint is raised by a reward row before that row asks to reopen the list.
 */
using Game.Core.Common;
using Game.Core.Design;
using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Gui.Panel;
using Game.Play;
using Game.Net;
using Game.Net.NetCmd;

namespace Game.Play.activity
{
	public sealed class PlayerActivity
	{
		public delegate void updateAtivityDayDelegate (int nowOrder, int totalOrder, int activityId, int startYYMMDay, int endYYMMDay, bool showRedPoint);
		public updateAtivityDayDelegate updateActivityDay;

		public delegate void creatAtivityRewardDelegate (int nowOrder, int totalOrder, int _rewardId, int _rewardOrder, 
		                                                int _rewardType1, int _rewardQuanitiy1, int _rewardType2, int _rewardQuanitiy2, 
		                                                int _rewardType3, int _rewardQuanitiy3, int _nowProgress, int _progressMax, bool _hasBeenGetReward);
		public creatAtivityRewardDelegate creatActivityReward;

		public delegate void showActivityNotify (bool isShowNotify);
		public showActivityNotify updateShowNotify;

		public delegate void showTeacherNameDelegate ();
		public showTeacherNameDelegate showTeacherName;

		public bool isShowActivityNotify;

		public bool showInvitationcode;

		public bool isGetRewardCheckRedPoint;

		public void TryToOpenActivity ()
		{
			SingletonBase<CommonSendAgent>.Instance.RequestAction (NetSendSubCmd.ACT_TYPE_ACTIVITY_ACTION, 0, PlayerActivityDefine.ACTIVITY_ACTTYPE_OPEN);		
		}

		public void TryToAskActivityRewards (int activityId)
		{
			SingletonBase<CommonSendAgent>.Instance.RequestAction (NetSendSubCmd.ACT_TYPE_ACTIVITY_ACTION, activityId, PlayerActivityDefine.ACTIVITY_ACTTYPE_SWITCH);		
		}

		public void TryToGetActivityRewards (int rewardId)
		{
			SingletonBase<CommonSendAgent>.Instance.RequestAction (NetSendSubCmd.ACT_TYPE_ACTIVITY_ACTION, rewardId, PlayerActivityDefine.ACTIVITY_ACTTYPE_TRY_GET_SINGLE);		
		}

		public void OnPlayerActivity (TcpNet.FlashResponseBase prt)
		{
			// Fields must be read in the exact order and width they were written; one wrong read
			// shifts every later value.
			int nowOrder = prt.readC_WORD ();
			int totalOrder = prt.readC_WORD ();

			int activityId = prt.readInt ();
			// Unsigned 32-bit values are cast to int, so values above int.MaxValue become
			// negative.
			int startYYMMDay = (int)prt.readC_DWORD ();
			int endYYMMDay = (int)prt.readC_DWORD ();
			// Only a byte of 1 counts as true.
			bool showRedPoint = (prt.readC_BYTE () == 1);

			if (updateActivityDay != null) {
				updateActivityDay (nowOrder, totalOrder, activityId, startYYMMDay, endYYMMDay, showRedPoint);
			}
		}

		public void OnPlayerActivityRewardEx (TcpNet.FlashResponseBase prt)
		{
			int nowOrder = prt.readC_WORD ();
			int totalOrder = prt.readC_WORD ();

			int _rewardId = prt.readInt ();
			int _rewardOrder = prt.readC_WORD ();
			int _rewardType1 = prt.readC_WORD ();
			// Each reward is a WORD type followed by a 32-bit quantity, three times in a row; the
			// reward rows treat type 0 as an empty slot.
			int _rewardQuanitiy1 = prt.readC_int ();
			int _rewardType2 = prt.readC_WORD ();
			int _rewardQuanitiy2 = prt.readC_int ();
			int _rewardType3 = prt.readC_WORD ();
			int _rewardQuanitiy3 = prt.readC_int ();
			int _nowProgress = (int)prt.readC_DWORD ();
			int _progressMax = (int)prt.readC_DWORD ();
			bool _hasBeenGetReward = (prt.readC_BYTE () == 1);

			if (creatActivityReward != null) {
				creatActivityReward (nowOrder, totalOrder, _rewardId, _rewardOrder, _rewardType1, _rewardQuanitiy1, _rewardType2
				                     , _rewardQuanitiy2, _rewardType3, _rewardQuanitiy3, _nowProgress, _progressMax, _hasBeenGetReward);		
			}
		}

		public void OnActivityNotify (int notifyNum)
		{
			bool showNotify = false;
			// Any nonzero count shows the notify, and the result is cached in
			// isShowActivityNotify.
			if (notifyNum != 0) {
				showNotify = true;
			} else {
				showNotify = false;
			}
			isShowActivityNotify = showNotify;
			if (updateShowNotify != null) {
				updateShowNotify (showNotify);
			}
		}

		public void OnAddTeacherDone ()
		{
			if (showTeacherName != null) {
				showTeacherName ();
			}
		}
	}
}

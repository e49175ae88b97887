/*
 * Builds the rows of the payment accumulation activity. Enabling the box asks the server for its
 * rewards. Each reward passed to CreateRewardItem then becomes a row, or refreshes one, named
 * after its payment threshold. The row's button look is set here from its progress and claim
 * state. The row's ActivityRewardBase then gets the first reward, the state worked out here, and
 * this box's ReSetGrid to call after a claim.
 */
using UnityEngine;
using Game.Design.Table;
using Game.Core.Common;
using Game.Core.Design;
using Game.Common;
using Game.Play;
using Game.Play.activity;

namespace Game.Activity
{
	public class ActivityPaymenyAccumulation : ActivityMsgBoxBase
	{
		public ActivityPaymenyAccumulation ()
		{

		}

		public override void OnActivityEnable ()
		{
			SingletonBase<Player>.Instance.PlayerActivity.TryToAskActivityRewards (PlayerActivityDefine.ACTIVE_PAYMENT_ACCUMULATION);		
		}
		protected override int SetUIShowValue (int value)
		{
			// Divides by 100 and rounds a tie to even: 1250 gives 12.5 and shows 12, while 1350
			// gives 13.5 and shows 14.
			double valueFloat = (double)value / 100.0f;
			int valueInt = (int)System.Math.Round (valueFloat);

			return valueInt;
		}

		protected override void CreateRewardItem (int month, int dayNum, int rewardId, int rewardType1, int rewardQuanitiy1, 
												  int rewardType2, int rewardQuanitiy2, int rewardType3, int rewardQuanitiy3, 
												  int nowProgress, int progressMax, int rewardState)
		{
			// Clamped so the progress label never reads past the goal; for example 1200 of 1000
			// shows 1000/1000.
			if (nowProgress > progressMax) {
				nowProgress = progressMax;
			}
				
			// The row name depends only on progressMax, so a later call with the same threshold
			// updates that row instead of adding another.
			string eachObjName = string.Format ("RewardNeedValue_{0}", progressMax);
			GameObject eachRewardObj;

			if (CheckObjIsExit (eachObjName)) {
				eachRewardObj = _msgAnchor.FindChild (eachObjName).gameObject;
			} else {
				// Clones the _msgBase template under _msgAnchor; scale is reset because setting
				// the parent keeps the world scale.
				eachRewardObj = Instantiate (_msgBase) as GameObject;
				eachRewardObj.name = eachObjName;
				eachRewardObj.transform.parent = _msgAnchor;
				eachRewardObj.transform.localScale = Vector3.one;
			}

			GameObject btnGetReward = eachRewardObj.transform.FindChild ("Btn_GetReward").gameObject;
			// A claimed reward keeps the claimed look whatever its progress; otherwise the state
			// passed on is rewritten to match the progress, and reaching the goal enables the
			// button.
			if (rewardState == PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET) {
                ChangeBtnEffect(btnGetReward, PlayerActivityDefine.SPRITE_NAME_HAS_BEEN_GET_REWARD, PlayerActivityDefine.SPRITE_NAME_GRAY_BG, false);
			} else if (nowProgress >= progressMax) {
				ChangeBtnEffect (btnGetReward, PlayerActivityDefine.SPRITE_NAME_CAN_GET, PlayerActivityDefine.SPRITE_NAME_NOMAL_BG, true);
                rewardState = PlayerActivityDefine.REWARD_STATE_CAN_GET;
			} else if (nowProgress < progressMax) {
				SetRewardEnable (btnGetReward, false);
                rewardState = PlayerActivityDefine.REWARD_STATE_NOT_FINISH;
			}

			// Only the first reward type and quantity reach the row; if that row is waiting on its
			// own claim and the state is claimed, this call plays the claim effect instead.
			eachRewardObj.GetComponent <ActivityRewardBase>().RewardObjInit (rewardId, rewardType1, rewardQuanitiy1, rewardState);
			eachRewardObj.GetComponent <ActivityRewardBase>().resetRewardMsgParentGrid = ReSetGrid;

			UILabel lableNeedPaymentValue = eachRewardObj.transform.FindChild ("Label_NeedPaymentValue").GetComponent <UILabel> ();
			lableNeedPaymentValue.text = SetRewardTital (progressMax);

			UILabel labelPaymentProgress = eachRewardObj.transform.FindChild ("Label_PaymentProgress").GetComponent <UILabel> ();
			labelPaymentProgress.text = string.Format ("{0}/{1}", nowProgress, progressMax);

			UILabel labelRewardValue = eachRewardObj.transform.FindChild ("Label_RewardValue").GetComponent <UILabel> ();
			labelRewardValue.text = rewardQuanitiy1.ToString();
		}

		/// <summary>
		/// Every child of the button must carry a UISprite, since each one is tinted white when
		/// enabled and gray when not.
		/// </summary>
		protected void ChangeBtnEffect (GameObject btnObj, string spriteName, string bgSpriteName, bool isEnable)
		{
			btnObj.GetComponent <UIButton>().isEnabled = isEnable;
			foreach (Transform childObj in btnObj.transform) {
				if (isEnable) {
					childObj.GetComponent <UISprite>().color = Color.white;
				} else {
					childObj.GetComponent <UISprite>().color = Color.gray;
				}
			}

			UISprite bgSprite = btnObj.transform.FindChild ("Sprite_Background").GetComponent <UISprite>();
			bgSprite.spriteName = bgSpriteName;

			UISprite tSprite = btnObj.transform.FindChild ("Sprite_T").GetComponent <UISprite>();
			tSprite.spriteName = spriteName;
			tSprite.MakePixelPerfect ();
		}

		/// <summary>
		/// Only disabling is handled; passing true leaves the button as it is.
		/// </summary>
		protected void SetRewardEnable (GameObject btnObj, bool isEnable)
		{
			if (!isEnable) {
				btnObj.GetComponent <UIButton>().isEnabled = isEnable;
				foreach (Transform childObj in btnObj.transform) {
					childObj.GetComponent <UISprite>().color = Color.gray;
				}
			}
		}

		protected virtual string SetRewardTital (int needValue)
		{
			// The threshold fills the {0} slot of the message text as the raw value, not passed
			// through SetUIShowValue.
			string tital = string.Format (SysMsg.GetMsgTextByIndex ((int)SysMsgID.PaymenyRewardingTital), needValue);
			return tital;
		}
	}
}

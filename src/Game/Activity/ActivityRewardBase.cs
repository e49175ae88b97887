/*
 * Drives one reward row. An init call reads the row's child nodes, builds an icon for each nonzero
 * reward type, records each type and quantity in _rewardData, and sets up the claim button. A
 * click sends a claim request and marks the row as waiting. A later init that arrives with the
 * claimed state while the row waits plays the claim effect instead of rebuilding the row. That
 * effect lists the rewards in a message, moves the row to the end, calls resetRewardMsgParentGrid,
 * and asks for the activity list again.
 */
using UnityEngine;
using Game.Play;
using System.Collections.Generic;
using Game.Core.Design;
using Game.Play.activity;
using Game.Common;
using Game.Design.Table;
using Game.Core.Scene;
using Game.Core.Common;


namespace Game.Activity
{
	public class ActivityRewardBase : MonoBehaviour
	{
		public delegate void updateDelegate ();

		/// <summary>
		/// Maps reward type to quantity for the claim message; the first quantity seen for a type
		/// is the one kept.
		/// </summary>
		protected Dictionary<int, int> _rewardData = new Dictionary<int, int >();

		protected Transform _eachRewardAnchor;
		protected MonoBehaviour _parent;
		protected int _rewardId;
		protected int _rewardMonth;
		protected int _rewardDay;
		public int _rewardState;
		protected UILabel _labelMsgDay;
		protected GameObject _btnGetReward;
		protected GameObject _rewardBase;

		/// <summary>
		/// True from a click until the claim effect plays; it tells a claimed-state init after a
		/// click apart from a row that was already claimed when it was built.
		/// </summary>
		protected bool _isWaitGetRewardCallBack;

		/// <summary>
		/// Called without a null check after a claim, so it must be set before the button can be
		/// pressed.
		/// </summary>
		public updateDelegate resetRewardMsgParentGrid;

		public virtual void RewardObjInit (int month, int dayNum, int rewardId, int rewardType1, int rewardQuanitiy1, 
		                           int rewardType2, int rewardQuanitiy2, int rewardType3, int rewardQuanitiy3,
		                           int nowProgress, int progressMax, int rewardState)
		{
			//If this reward is already get, then show the get effect ten return.To make sure the effect can be show before the item be delete
			if (rewardState == PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET && _isWaitGetRewardCallBack) {
				ShowGetRewardEffect();
				return;
			}


			_rewardMonth = month;
			_rewardDay = dayNum;
			_rewardId = rewardId;
			
			// Child names must match the prefab, as in the OBJ_NAME constants of
			// PlayerActivityDefine; a missing child makes these lines throw.
			_eachRewardAnchor = transform.FindChild ("Grid_Each_Reward_Anchor");
			_labelMsgDay = transform.FindChild ("Label_RewardDay").GetComponent <UILabel>();
			_btnGetReward = transform.FindChild ("Btn_GetReward").gameObject;
			_rewardBase = transform.FindChild ("Group_Each_Reward_Base").gameObject;
			
			_labelMsgDay.text = GetRewardDayText (month, dayNum);

			// Assigning onClick replaces any earlier handler, so repeated inits do not stack
			// clicks.
			UIEventListener.Get(_btnGetReward).onClick = TryToGetReward;
			
			// Type 0 marks an empty slot and is skipped, so a row shows one to three icons.
			CrateEachReward (rewardType1, rewardQuanitiy1);
			CrateEachReward (rewardType2, rewardQuanitiy2);
			CrateEachReward (rewardType3, rewardQuanitiy3);

			ShowProgressUI (nowProgress, progressMax);
			SetRewardState (rewardState);

			// Lays out the icons just added under the anchor.
			ReSetGrid ();
		}

		protected virtual void ShowProgressUI (int nowProgress, int progressMax)
		{

		}

		//for some activity,like paymenty accumulation ,To showing reward data in progress, So this init type will be need
		public virtual void RewardObjInit (int rewardId, int rewardType1, int rewardQuanitiy1, 
		                           int rewardState)
		{
			if (rewardState == PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET && _isWaitGetRewardCallBack) {
				ShowGetRewardEffect();
				return;
			}

			// This path finds only the button and sets no button look, so the caller styles the
			// row itself, as ActivityPaymenyAccumulation does before calling it.
			_rewardState = rewardState;
			_rewardId = rewardId;

			_btnGetReward = transform.FindChild ("Btn_GetReward").gameObject;

			UIEventListener.Get(_btnGetReward).onClick = TryToGetReward;

			// Only the first quantity for a type is kept, so a changed amount from a later init
			// does not reach the claim message.
			if (!_rewardData.ContainsKey (rewardType1)) {
				_rewardData.Add (rewardType1, rewardQuanitiy1);
			}
		}

		protected void TryToGetReward (GameObject btnObj)
		{
			// Set before the request so that the refresh answering it is taken as the result of
			// this claim.
			_isWaitGetRewardCallBack = true;
			SingletonBase<Player>.Instance.PlayerActivity.TryToGetActivityRewards (_rewardId);
		}

		protected void ShowGetRewardEffect ()
		{
			_isWaitGetRewardCallBack = false;
			SetRewardState (PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET);

			// Starts from the success text and appends a space, the reward name, a space and the
			// quantity for each recorded reward. A comma follows every entry but the last, so two
			// rewards of 500 and 2 read as the text, name 500, name 2.
			string _getSucces = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.GetRewardSucces);
			int a = 0;
			foreach (int rewardType in _rewardData.Keys) {
				// The reward type indexes REWARD_NAME_SYS_MSG_ID, which has four entries, so a
				// type above 3 throws here.
				string _rewardName = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)PlayerActivityDefine.REWARD_NAME_SYS_MSG_ID[rewardType]);
				int _rewardQuantity = _rewardData[rewardType];

				string sign;
				if (a == _rewardData.Count - 1) {
					sign = string.Empty;
				} else {
					sign = ",";
				}

				_getSucces = string.Format ("{0} {1} {2}{3}", _getSucces, _rewardName, _rewardQuantity, sign);

                // Money rewards also float their amount from the button's position.
                if (rewardType == PlayerActivityDefine.QUEST_REWARD_TYPE_MONEY)
                {
                    SingletonBase<SceneManager>.Instance.ShowEffectLabel(_rewardQuantity.ToString(), _btnGetReward.transform.position);
                }

				a++;
			}

			SingletonBase<SceneManager>.Instance.ShowCbSysMsgWithParam (SysMsgID.Null, _getSucces, 3f, OnConfirm);
			SingletonBase<SceneManager>.Instance.ShowCoinEffectWithoutWind (_btnGetReward.transform.position);

			// The claimed row moves to the end of its parent and the parent grid is laid out
			// again.
			PushToLowerMostAndResetOrder ();

			//For update the red point
			SingletonBase<Player>.Instance.PlayerActivity.isGetRewardCheckRedPoint = true;
			SingletonBase<Player>.Instance.PlayerActivity.TryToOpenActivity ();
		}

		protected void OnConfirm (params object[] args)
		{

		}

		/// <summary>
		/// Icons are keyed by the child name EachReward_ plus the sprite name. An existing icon
		/// only gets its quantity label updated, and _rewardData is filled only when an icon is
		/// created.
		/// </summary>
		protected void CrateEachReward (int rewatdType, int rewardQuantity)
		{
			if (rewatdType == 0) {
				return;
			}
			
			// REWARD_SPRITE_NAME has four entries, so reward types 1 to 3 are the ones that reach
			// this lookup.
			string spriteName = PlayerActivityDefine.REWARD_SPRITE_NAME [rewatdType];
			string eachRewardName = string.Format ("EachReward_{0}", spriteName);
			Transform rewardTransform = _eachRewardAnchor.FindChild (eachRewardName);
			
			if (rewardTransform) {
				rewardTransform.FindChild ("Label_Reward_Quantity").GetComponent <UILabel>().text = rewardQuantity.ToString() ;
				
			} else {
				// A new icon clones the row's _rewardBase template; scale is reset because setting
				// the parent keeps the world scale.
				GameObject _eachReward = Instantiate (_rewardBase) as GameObject;
				_eachReward.name = eachRewardName;
				_eachReward.transform.parent = _eachRewardAnchor;
				_eachReward.transform.localScale = Vector3.one;
				
				UISprite spriteRewardIcon = _eachReward.transform.FindChild ("Sprite_Reward_Icon").GetComponent <UISprite>();
				UILabel labelRewardQuantity = _eachReward.transform.FindChild ("Label_Reward_Quantity").GetComponent <UILabel>();

				spriteRewardIcon.spriteName = spriteName;
				labelRewardQuantity.text = rewardQuantity.ToString();

				if (!_rewardData.ContainsKey (rewatdType)) {
					_rewardData.Add (rewatdType, rewardQuantity);
				}
			}
		}

		/// <summary>
		/// Truncates rather than rounds: 1,250,000 gives 1M, 2,999 gives 2K and 999 stays 999; the
		/// result is wrapped in bold tags for the label.
		/// </summary>
		protected string ChangeNumToShowQuantity (int quantityNum)
		{
			string showQuantity;

			if (quantityNum >= 1000000) {
				int divVaule = quantityNum / 1000000;
				showQuantity = string.Format ("{0}M", divVaule);
			} else if (quantityNum >= 1000) {
				int divVaule = quantityNum / 1000;
				showQuantity = string.Format ("{0}K", divVaule);
			} else {
				showQuantity = quantityNum.ToString ();
			}

			showQuantity = string.Format ("[b]{0}[/b]", showQuantity);

			return showQuantity;
		}

		/// <summary>
		/// The base ignores the month and puts the day into the {0} slot of the message.
		/// </summary>
		public virtual string GetRewardDayText (int month, int rewardDay)
		{
			string rewardText = string.Format (SysMsg.GetMsgTextByIndex ((int)SysMsgID.MsgPayGetRewardDay), rewardDay);
			return rewardText;
		}

		protected void ReSetGrid ()
		{
			_eachRewardAnchor.GetComponent <UIGrid>().Reposition ();
		}

		protected void SetRewardState (int rewardState)
		{
			// The state is stored even when no case matches, and then the button look is left
			// unchanged. TOMORROW, NOT_YET and NOT_FINISH all look the same: disabled, gray tint
			// and normal background.
			_rewardState = rewardState;
			switch (rewardState) {
			case PlayerActivityDefine.REWARD_STATE_CAN_GET:
				SetBtnEnableAndSprite (true, PlayerActivityDefine.SPRITE_NAME_CAN_GET, false);
				break;
			case PlayerActivityDefine.REWARD_STATE_HAS_BEEN_GET:
				SetBtnEnableAndSprite (false, PlayerActivityDefine.SPRITE_NAME_HAS_BEEN_GET_REWARD, true);
				break;
			case PlayerActivityDefine.REWARD_STATE_TOMORROW:
				SetBtnEnableAndSprite (false, PlayerActivityDefine.SPRITE_NAME_CAN_GET, false);
				break;
			case PlayerActivityDefine.REWARD_STATE_OVERDUE:
				SetBtnEnableAndSprite (false, PlayerActivityDefine.SPRITE_NAME_OVERDUE, true);
				break;
			case PlayerActivityDefine.REWARD_STATE_NOT_YET:
				SetBtnEnableAndSprite (false, PlayerActivityDefine.SPRITE_NAME_CAN_GET, false);
				break;
			case PlayerActivityDefine.REWARD_STATE_NOT_FINISH:
				SetBtnEnableAndSprite (false, PlayerActivityDefine.SPRITE_NAME_CAN_GET, false);
				break;	
			}
		}

		/// <summary>
		/// Every child of the button must carry a UISprite. The tint follows isEnable while the
		/// background follows isBgToGray, so a disabled button can keep the normal background.
		/// </summary>
		protected void SetBtnEnableAndSprite (bool isEnable, string TspriteName, bool isBgToGray)
		{
			_btnGetReward.GetComponent <UIButton>().isEnabled = isEnable;
			foreach (Transform childObj in _btnGetReward.transform) {
				if (!isEnable) {
					childObj.GetComponent <UISprite>().color = Color.gray;
				} else {
					childObj.GetComponent <UISprite>().color = Color.white;
				}
			}
			
			UISprite spriteBG = _btnGetReward.transform.FindChild ("Sprite_Background").GetComponent <UISprite>();
			if (isBgToGray) {
				spriteBG.spriteName = PlayerActivityDefine.SPRITE_NAME_GRAY_BG;
			} else {
				spriteBG.spriteName = PlayerActivityDefine.SPRITE_NAME_NOMAL_BG;
			}
			
			UISprite spriteT = _btnGetReward.transform.FindChild ("Sprite_T").GetComponent <UISprite>();
			spriteT.spriteName = TspriteName;
			spriteT.MakePixelPerfect ();	
		}

		protected void PushToLowerMostAndResetOrder ()
		{
			// childCount is one past the last index and ends up in the last place, so the row is
			// moved to the end before the grid is laid out.
			transform.SetSiblingIndex (transform.parent.childCount);
			resetRewardMsgParentGrid ();
		}
	}
}

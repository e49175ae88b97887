/*
 * Replays a player's bets into a later session. SaveAutoBetData records each horse number bet, the
 * stake and the session. CheckDoAutoBet presses the same bet buttons again once the session has
 * changed. It clears the saved data when auto bet is off, nothing was saved, or the money does not
 * cover every bet. ChangeAutoBetState reports this player's own state to the server, while
 * SetAutoBetState only stores a state for another player and calls showAutoBetState.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Gamble;

using Game.Core.Scene;
using Game.Core.Gui.Panel;
using Game.Core.Common;

using Game.Play;
using Game.Gui.Panel;
using Game.Common;

using Game.Net;
using Game.Net.Gamble;
using Game.Net.NetCmd;

namespace Game.Play.AutoBet
{
	public class PlayerAutoBet
	{
		public delegate void UpdateAutoBetState ();

		public UpdateAutoBetState showAutoBetState;

		public AutoBetState autoBetState = AutoBetState.None;

		/// <summary>
		/// Default stake, restored by ClearAutoBet.
		/// </summary>
		public int autoBetStakeValue = 5000;

		public int enableHorseInfoSession;

		public List<int> autoBetNumberDatas = new List<int> ();

		/// <summary>
		/// Mirrors whether the last state set through ChangeAutoBetState was OnlineAutoBet.
		/// </summary>
		bool isClinetOnAutoBet;

		public void SaveAutoBetData (int horseNumber)
		{
			autoBetNumberDatas.Add (horseNumber);
			// Stake and session are overwritten on every save, so the replay uses the last stake
			// for all the numbers.
			autoBetStakeValue = SingletonBase<GambleData>.Instance.GetBetValue ();
			enableHorseInfoSession = SingletonBase<GambleData>.Instance.nowHorseInfoSession;
		}

		public void CheckDoAutoBet ()
		{
			// Sets the online state again, which also posts it to the server again.
			if (isClinetOnAutoBet) {
				ChangeAutoBetState (AutoBetState.OnlineAutoBet);
			}

			if (autoBetState == AutoBetState.None) {
				ClearAutoBet ();
				return;
			}

			// There is no replay in the session where the bets were saved; the saved numbers are
			// dropped.
			if (enableHorseInfoSession == SingletonBase<GambleData>.Instance.nowHorseInfoSession) {
				autoBetNumberDatas.Clear ();
				return;
			}

			if (autoBetNumberDatas.Count == 0) {
				ClearAutoBet ();
				return;
			}

			if (!CheckMoneyEnoughAutoBet ()) {
				ClearAutoBet ();
				return;
			}

			// Without the bet panel the call returns and the saved numbers stay for a later try.
			PanelBetUICtrl uiBetCtrl = SingletonBase<PanelManager>.Instance.GetPanel ("panel_bet") as PanelBetUICtrl;
			if (uiBetCtrl == null) {
				return;
			}

			// Bets are placed from a copy, so the saved list is cleared first and is not the list
			// being enumerated while the bets go out.
			List<int> oldAutoBetDatas = new List<int> ();
			foreach (int number in autoBetNumberDatas) {
				oldAutoBetDatas.Add (number);
			}
			autoBetNumberDatas.Clear ();

			// The stake is set locally, shown on the panel and sent to the server before any bet
			// button is pressed.
			SingletonBase<GambleData>.Instance.SetBetValue (autoBetStakeValue);
			uiBetCtrl.ShowStakeValueAndJpType ();
			SingletonBase<GambleSendAgent>.Instance.ChangeStakeValue (SingletonBase<GambleData>.Instance.GetBetValue ());

			foreach (int oldNumber in oldAutoBetDatas) {
				DoAutoBet (oldNumber);	
			}
		}

		public void ClearAutoBet ()
		{
			autoBetStakeValue = 5000;
			autoBetNumberDatas.Clear ();

			// Only the online state is turned off; any other state is left as it is.
			if (autoBetState == AutoBetState.OnlineAutoBet) {
				ChangeAutoBetState (AutoBetState.None);
				isClinetOnAutoBet = false;
			}
		}

		private void DoAutoBet (int betNumber)
		{
			PanelBetUICtrl uiBetCtrl = SingletonBase<PanelManager>.Instance.GetPanel ("panel_bet") as PanelBetUICtrl;
			if (uiBetCtrl == null) {
				return;
			}

			if (betNumber == 0) {
				return;
			}
			// For number 3 the path is Group_AllBet/Btn_Bet_3; a missing button makes the
			// gameObject access throw.
			string addStakeBtnFindPath = string.Format ("Group_AllBet/{0}", string.Format ("Btn_Bet_{0}", betNumber));
			GameObject addStakeBtn = uiBetCtrl.transform.FindChild (addStakeBtnFindPath).gameObject;
			uiBetCtrl.DoAddBet (addStakeBtn);
		}

		private bool CheckMoneyEnoughAutoBet ()
		{
			int needMoney = 0;
			// The cost is count times stake; for example three numbers at 5000 need 15000.
			for (int i = 1; i <= autoBetNumberDatas.Count; i++) {
				needMoney += autoBetStakeValue;
			}

			if (SingletonBase<Player>.Instance.PlayerInfo.money < needMoney) {
				// Confirming the message opens the payment subscene.
				System.Action d = delegate {
					SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene ("payment");
				};

				SingletonBase<SceneManager>.Instance.ShowInfoMsg (SysMsgID.Bet_Money_Not_enought, 0, d, string.Empty);
				return false;
			}

			return true;
		}

		public void ChangeAutoBetState (AutoBetState autoBetState)
		{
			if (autoBetState == AutoBetState.OnlineAutoBet) {
				isClinetOnAutoBet = true;
			} else {
				isClinetOnAutoBet = false;
			}
			this.autoBetState = autoBetState;

			// The integer value of the enum is sent as the state.
			int openPanel = (int)autoBetState;
			SingletonBase<CommonSendAgent>.Instance.RequestAction (NetSendSubCmd.ACT_TYPE_CHANGE_AUTO_BET_STATE, openPanel, 0);
		}

		//For other players who see this player on scene
		public void SetAutoBetState (int index)
		{
			autoBetState = (AutoBetState)index;
			if (showAutoBetState != null) {
				showAutoBetState ();
			}
		}
	}
}

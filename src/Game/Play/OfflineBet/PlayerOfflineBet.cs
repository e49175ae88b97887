/*
 * Caches offline-bet data fetched from the server and tells the UI when it changes. DataInit asks
 * the server again if more than 10 seconds have passed since the last request; otherwise it
 * replays the two show callbacks with the cached data. OnOfflineBetData replaces the summary.
 * OnObRacingResult appends one racing result per packet until an end flag marks the set ready.
 */
using System.Collections.Generic;
using Game.Core.Common;
using Game.Net;
using TcpNet;


namespace Game.Play.OfflineBet {
	public sealed class PlayerOfflineBet {
		public delegate void updateObData ();

		public delegate void updateObRRDatas ();

		public bool IsDataReady;
		private long _newDataTime;

		public OfflineBetData obData;

		public updateObData showObData;
		public updateObRRDatas showObRRDatas;

		public List<OBRacingResultData> obRacingResultDatas = new List<OBRacingResultData>();

		public void DataInit () {
			var thisTime = MHRTime.GetNowSecondTime();
			// Example: last request at 100, call at 105 gives 5 and only replays the callbacks; a
			// call at 111 gives 11 and requests again. _newDataTime starts at 0, so the first call
			// requests.
			var timeDis = thisTime - _newDataTime;

			if (timeDis > 10) {
				IsDataReady = false;
				AskOfflineBetDatas ();
				_newDataTime = MHRTime.GetNowSecondTime();
				// Old results are dropped here because the answer to the new request refills the
				// list through OnObRacingResult.
				obRacingResultDatas.Clear();
			} else {
				if (showObData != null) showObData();
				if (showObRRDatas != null) showObRRDatas();
			}
		}

		public void OnOfflineBetData (FlashResponseBase prt) {
			var gameTableID = prt.readC_BYTE();
            var stakeValue = prt.readC_DWORDLONG();
            var betQuantity = prt.readC_BYTE();
            var totalSession = prt.readC_DWORDLONG();
            var totalMoney = prt.readC_LONGLONG();

			obData = new OfflineBetData(gameTableID, stakeValue, betQuantity, totalSession, totalMoney);

			if (showObData != null) showObData();
		}

		public void OnObRacingResult (FlashResponseBase prt) {
			var session = prt.readC_DWORDLONG();
            var racingMode = prt.readC_BYTE();
            var jpMode = prt.readC_BYTE();
            var reward = prt.readC_DWORDLONG();

			var racingData = new OBRacingResultData(session, racingMode, jpMode, reward);
			obRacingResultDatas.Add(racingData);

			var isEnd = prt.readC_BYTE();
			// Any nonzero end byte completes the batch.
			if (isEnd != 0) {
				IsDataReady = true;
				if (showObRRDatas != null) showObRRDatas();
			}
		}

        private void AskOfflineBetDatas() {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(
                71,
                0,0
            );
        }

		public void TryToCloseOfflineBet() {
			SingletonBase<CommonSendAgent>.Instance.RequestAction(
                72,
                0, 0
            );
			// Zeroing the time makes the next DataInit request fresh data regardless of the
			// 10-second window.
			_newDataTime = 0;
		}
	}

	public class OfflineBetData {
		public int gameTableID;
		public ulong stakeValue;
		public int betQuantity;
		public ulong totalSession;
		public long totalMoney;

		public OfflineBetData (int gameTableID, ulong stakeValue, int betQuantity, ulong totalSession, long totalMoney) {
			this.gameTableID = gameTableID;
			this.stakeValue = stakeValue;
			this.betQuantity = betQuantity;
			this.totalSession = totalSession;
			this.totalMoney = totalMoney;
		}
	}

	public class OBRacingResultData {
		public ulong session;
		public int racingMode;
		public int jpMode;
		public ulong reward;

		public OBRacingResultData (ulong _session, int _racingMode, int _jpMode, ulong _reward) {
			this.session = _session;
			this.racingMode = _racingMode;
			this.jpMode = _jpMode;
			this.reward = _reward;
		}
	}
}

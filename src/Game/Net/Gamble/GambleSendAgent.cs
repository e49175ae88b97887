/*
 * A singleton of send helpers for several game modes. Most helpers forward a sub-command id to
 * CommonSendAgent.RequestAction, always with valueB set to 0, so they are skipped when not
 * connected. The others build their own FlashRequestWithStr packets and call NetAgent.Send
 * directly, without that connection check. No helper keeps state or waits for a reply.
 */
using UnityEngine;

using Game.Core;
using Game.Core.Common;
using Game.Core.PushNotification;
using Game.Core.Data;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Core.Web;
using Game.Play;
using Game.Play.Rank;
using Game.Device;
using Game.Net;
using Game.Net.NetCmd;
using Game.Scene;
using TcpNet;

namespace Game.Net.Gamble
{
    public class GambleSendAgent : SingletonBase<GambleSendAgent>
    {
        #region network interface

        public void SendBRALENOBetData(int betNumber)
        {
            // The bet number is the only payload field, written with writeByte.
            FlashRequestWithStr packetZone = new FlashRequestWithStr(NetSendCmd.CMD_PLAYER_BRALENO_ADD_BET);
            packetZone.writeByte(betNumber);
            SingletonBase<NetAgent>.Instance.Send(packetZone);
        }

        public void GetRewardTimeAndMoneyFormSvr()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAYER_GET_TIMEREWARD_TIME, 0, 0);
        }

        public void TryToGetRewardMoney()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAYER_GET_TIMEREWARD_MONEY, 0, 0);
        }

        public void StrartGambleToSvr()
        {
            // Sends the packet type alone under CMD_PLAYER_GAMBLE, while GambleSend uses
            // CMD_PLAYER_GAMBLE_EX with a full payload.
            GambleSendEx((int)ProtoGamePacketType.GameStart);
        }

        public void AskShowPlayerInfoPanel()
        {
            // Sends two requests in order: the rank panel open action through PlayerRank, then the
            // player info panel action.
            SingletonBase<Player>.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_OPEN, 0);
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAYER_INFO_ASKSHOWPANEL, 0, 0);
        }

        public void ChangeStakeValue(int bitValue)
        {
            // Sends a stake change as packet type BetMulit with bet number 0, the value as bet
            // money and 0 as update money. For example, ChangeStakeValue(5) sends BetMulit, 0, 5
            // and 0.0.
            GambleSend((int)ProtoGamePacketType.BetMulit, 0, bitValue, 0.0f);
        }

        /// <summary>
        /// 送玩家理至通的選號
        /// </summary>
        /// <param name="photonum"></param>
        public void SendPhotoNumber(int photonum)
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAYER_INFO_CHANGEPHOTO, photonum, 0);
        }

        public void GambleSend(int packetType, int betNumber, int betMoney, float updateMoney)
        {
            // The float is widened to double, which keeps its value exactly, so the last field is
            // always written with writeDouble.
            double UpdateMoney = updateMoney;
            FlashRequestWithStr packetZone = new FlashRequestWithStr(NetSendCmd.CMD_PLAYER_GAMBLE_EX);
            // The payload is written in order: packet type byte, bet number byte, bet money int,
            // update money double.
            packetZone.writeByte(packetType);
            packetZone.writeByte(betNumber);
            packetZone.writeInt(betMoney);
            packetZone.writeDouble(UpdateMoney);
            SingletonBase<NetAgent>.Instance.Send(packetZone);
        }

        private void GambleSendEx(int packetType)
        {
            FlashRequestWithStr packetZone = new FlashRequestWithStr(NetSendCmd.CMD_PLAYER_GAMBLE);
            packetZone.writeByte(packetType);
            SingletonBase<NetAgent>.Instance.Send(packetZone);
        }

        /// <summary>
        /// 要求自動取號開啟,關閉
        /// </summary>
        public void SendAutoEnableState(int enableState)
        {
            // The enable state goes in valueA.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_AUTO_BET_ENABLE_CHANGE, enableState, 0);
        }

        /// <summary>
        /// 要求即時統計進入指定平台roomlist
        /// </summary>
        public void SendPlatformNum(int platformNum)
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAT_FORM_NUM, platformNum, 0);
        }

        ////////  可樂豬 ////////////
        /// <summary>
        /// 向伺服器請求開始遊戲
        /// </summary>
        /// <param name="_gameType">遊戲類型</param>
        public void StartWHRGambleTOSvr(int _gameType)
        {
            // The game type goes in valueA.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TYR_TO_START_WHR_GAMBLE, _gameType, 0);
        }

        /// <summary>
        /// 送出可樂豬玩家選號
        /// </summary>
        /// <param name="gameTableID">桌位ID</param>
        /// <param name="betNumber">玩家下注號碼</param>
        public void SendWHRBetData(int gameTableID, int betNumber)
        {
            // This bet uses a local protocol id of 51. The table id
            // and bet number are each written as one byte.
            const ushort WHR_BET_C2S = 51;
            FlashRequestWithStr packetZone = new FlashRequestWithStr(WHR_BET_C2S);
            packetZone.writeByte(gameTableID);
            packetZone.writeByte(betNumber);
            // Sent straight through NetAgent, with no connection check.
            SingletonBase<NetAgent>.Instance.Send(packetZone);
        }

        ////////////////////////////////
        ///////// 大家來發財 ////////////
        ////////////////////////////////
        public void StartHHRGambleTOSvr()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TYR_TO_START_HHR_GAMBLE, 0, 0);
        }

        public void SendHHRBetData(int betNumber)
        {
            // Same one-byte layout as SendBRALENOBetData, under a different command id.
            FlashRequestWithStr packetZone = new FlashRequestWithStr(NetSendCmd.CMD_PLAYER_HHR_ADD_BET);
            packetZone.writeByte(betNumber);
            SingletonBase<NetAgent>.Instance.Send(packetZone);
        }

        /// <summary>
        /// 玩家嘗試開始轉動遊戲
        /// </summary>
        public void SendTryToStartHHRRacing()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TYR_TO_START_HHR_RACING, 0, 0);
        }

        /// <summary>
        /// 玩家嘗試改變遊戲模式
        /// </summary>
        public void SendChangeHHRRacingMode(int racingMode)
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_HHR_CHANGE_RACING_MODE, racingMode, 0);
        }

        ////////////////////////////////
        /////////// bmusic /////////////
        ////////////////////////////////
        /// <summary>
        /// 傳送已經走到web網站告知伺服器
        /// </summary>
        /// <param name="WebType"></param>
        public void SendHasBeenGoToWebMsg(int WebType)
        {
            // The web type goes in valueA.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_APPRAISE_HAS_BEEN_GOTO_WEB, WebType, 0);
        }

        ////////////////////////////////
        //////// bagua //////////
        ////////////////////////////////
        /// <summary>
        /// 打開點楼蟲遊戲
        /// </summary>
        public void SendOpenPLHMsg()
        {
            // The four PLH helpers each send a bare action with both values 0; only the
            // sub-command id differs.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLH_SHOW_PANEL, 0, 0);
        }

        /// <summary>
        /// 初始化點燈蟲轉輪子
        /// </summary>
        public void SendLoadPLHMsg()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLH_LOAD_PANEL, 0, 0);
        }

        /// <summary>
        /// 送出點燈蟲碰轉輪子抽獎請求
        /// </summary>
        public void TryToTrunTable()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLH_ASK_REWARD_RATE, 0, 0);
        }

        /// <summary>
        /// 要求領獎
        /// </summary>
        public void TryToGetReward()
        {
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLH_TRY_TO_GET_REWARD, 0, 0);
        }

        #endregion network interface
    }
}

/*
 * Sends lobby requests: asking for the table list, entering a table by table type, and sending
 * photo or nickname changes. It also holds a red-point flag whose setter notifies the UI. Table
 * types become game area IDs through TableType2GameIDAreaGroup before the join request, and
 * GameIDArea2TableType reverses that by keeping the low byte.
 */
using Game.Common;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Net;
using Game.Net.NetCmd;
using System.Collections.Generic;
using TcpNet;

namespace Game.Play.Lobby
{
    public sealed class PlayerLobby
    {
		public delegate void showHHRRedPoint();

		public bool isNeedShowNoRankMsg = false;//没有排名（下次）的消息

		public bool isNeedShowPauseTooLongMsg;//暂停时间过长的消息（下次）

		public bool isNeedShowRacingStopMsg = false;//舞动竞技被停止

		private List<int> table_list;

		private bool isShowHHRRedPoint = false;

		public showHHRRedPoint updateHHRRedPoint;

		public void SetIsShowHHRRedPoint(bool isShow)
		{
			// Fires updateHHRRedPoint on every call, even when the value does not change.
			isShowHHRRedPoint = isShow;
			if (updateHHRRedPoint != null)
			{
				updateHHRRedPoint();
			}
		}

		public bool GetIsShowHHRRedPoint()
		{
			return isShowHHRRedPoint;
		}

		public PlayerLobby()
        {
            this.table_list = new List<int>();
        }

        /// <summary>
        /// 大厅系列转换成 game id area
        /// </summary>
        /// <param name="GameType"></param>
        /// <returns></returns>
        public int TableType2GameIDAreaGroup(int GameType)
        {
            // The constant's low eight bits are zero, so OR-ing puts the type into the low byte;
            // e.g. type 3 gives 594179, and GameIDArea2TableType(594179) returns 3. Types above
            // 255 overlap the constant's bits and do not round-trip.
            int result = 594176| GameType;
            return result;
        }

        /// <summary>
        /// game id area 转成 大厅系列
        /// </summary>
        /// <param name="GameArea"></param>
        /// <returns></returns>
        public int GameIDArea2TableType(int GameArea)
        {
            return GameArea & 0x00FF;
        }

        /// <summary>
        /// 请求大厅列表
        /// </summary>
        public void AskTableList()
        {
            // With no connection nothing is sent, and no error is reported.
            if (!NetAgent.Instance.IsConnected())
                return;

            FlashRequestWithStr packet = new FlashRequestWithStr((ushort)NetSendCmd.CMD_REQUEST_GAMETABLELIST); // 12
            packet.writeByte((short)eROOMHALL_ACTION.SID_ROOM_HALL_INFO_REQ); // 1
            packet.writeByte((short)RoomHallInfo.SID_HALL_GET_ROOM_SYS_INFO); // 9
            packet.writeByte((short)1); // 1
            packet.writeByte((short)1); // 1
            packet.writeByte(0);
            NetAgent.Instance.Send(packet);
        }

        /// <summary>
        /// 客户端发送进入房间请求
        /// </summary>
        /// <param name="tableType"></param>
        /// <param name="gametable_id"></param>
        public void SendEnterGameTableReq(int tableType, int gametable_id = 0)
        {
			// The join request carries the area ID rather than the raw table type; gametable_id
			// defaults to 0.
			int gameArea = this.TableType2GameIDAreaGroup(tableType);//转大厅系列号(wTableType)
            CommonSendAgent.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_JOIN_GAME_BY_AREA, gameArea, gametable_id);
        }

        /// <summary>
        /// 客戶端發送大頭照編號
        /// </summary>
        /// <param name="photonum">客戶端更換大頭照編號</param>
        public void SendPhotoNumber(int photonum)
        {
            CommonSendAgent.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_PLAYER_INFO_CHANGEPHOTO, photonum, 0);
        }

		/// <summary>
		///玩家更換暱稱
		/// </summary>
		public void SendPlayerNewNickName(string nickName)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_MODIFY_NICKNAME);
			prt.writeString(nickName);
			NetAgent.Instance.Send(prt);
		}

        public void PushTableList(int tableType)
        {
            // Appends without checking for duplicates.
            this.table_list.Add(tableType);
        }
		
    }
}

/*
 * Logs in with an account name and password over TCP. SendLogin only starts a web request through
 * WebManager. HandlerLoginProc then sets the player's login type and uid, writes the login packet
 * and connects. On a successful connect it records the mode, host and packet, so automatic
 * reconnection can resend the same first packet.
 */
using System.Collections;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Web;
using Game.Device;
using Game.Play;
using TcpNet;

namespace Game.Login
{
    public class AccLogin : ILoginBehavior
    {
        public AccLogin(string host, int port, string strAc, string strPw)
        {
            _acc = strAc;
            _pw = strPw;
            _host = host;
            _port = port;
        }

        /// <summary>
        /// The token argument is ignored; the request carries an empty URL and the frontend login
        /// type.
        /// </summary>
        public void SendLogin(string strToken = "")
        {
            ArrayList parms = new ArrayList();
            parms.Add(string.Empty);
            parms.Add(LoginDefineSend.LOGIN_TYPE_FRONTEND);
            SingletonBase<WebManager>.Instance.StartCoroutine(SingletonBase<WebManager>.Instance.GetLoginInfo(parms));

        }

        /// <summary>
        /// The web reply in strData is not read; the packet is built only from the stored account
        /// and password.
        /// </summary>
        public void HandlerLoginProc(string strData)
        {
            SingletonBase<Player>.Instance.PlayerWeb.WebType = DefLoginType.LOGIN_WEB_TYPE_CONSOLE;        
            SingletonBase<Player>.Instance.PlayerInfo.uid = _acc;
            FlashRequestWithStr flashReq = new FlashRequestWithStr(FrontendLoginDefine.LOGIN_REQ);
            // Fields are written in this order, so reordering them changes the packet; the first
            // short is the access type, 1 for an account.
            int usertype = 1;//new access type  1: account 2: facebook
            flashReq.writeShort(usertype);
            flashReq.writeString(_acc);
            flashReq.writeString("1.0.0.0");
            flashReq.writeString(_pw);
            flashReq.writeByte(0);
            flashReq.writeByte(0); //reconn = false:0
            
            // Screen size and memory are not measured here and are sent as -1.
            int screenx = -1;
            int screeny = -1;
            int alocmem = -1;
            int loginDevType = GameDevice.GetLoginDeviceType();
            flashReq.writeInt(screenx);
            flashReq.writeInt(screeny);
            flashReq.writeInt(alocmem);
            flashReq.writeShort(loginDevType);
			

            if (SingletonBase<NetAgent>.Instance.Connect(_host, _port, flashReq))
            {
                //NOTICE:TCP need to record the login info, due to TCP doesn't allow to retry (only RECONNECT)
                SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoginMode(DefLoginType.LOGIN_WEB_TYPE_CONSOLE,true );
                SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoignHost(_host, _port);
                SingletonBase<NetAgent>.Instance.AutoReconnect.FirstPkt = flashReq;
            }
		}

        private int _port;
        private string _host = string.Empty;
        private string _acc = string.Empty;
        private string _pw = string.Empty;
        public void LoginServer(ArrayList parm) { }
    }
}

/*
 * Holds one mail as received, mostly as read-only values, and checks on creation whether the
 * sender's data is in the friend cache. isReady is true when the sender is "0" or is already
 * cached. Otherwise the constructor requests that sender's share data, and isReady stays false
 * until GetAndCheckMailExData is called again. DescriptionType and BtnType are the only settable
 * values, and MailSample changes BtnType for description type 5.
 */
using UnityEngine;
using Game.Play;
using Game.Gui;
using Game.Core;
using Game.Core.Common;
using Design = Game.Design.Table;
using Play = Game.Play.Player;
namespace Game.Option.Mail
{
    public class MailDataBase
    {
        private uint _dwId;
        private string _strFromGid;
        private int _mailtype;
        private int _descriptionType;
        private int _btnType;
        private ulong _deadtime;
        private ulong _money;
        private uint _param1;
        private uint _param2;
        private long _param3;
        private bool _bOk;
        private string _paramStr;

        /// <summary>
        /// Reflects only the result of the last GetAndCheckMailExData call, not later changes to
        /// the cache.
        /// </summary>
        public bool isReady { get { return _bOk; } }
        public uint Id{get{return _dwId;}}
        public string FromGid{get{return _strFromGid;}}
        public int Mailtype{get{return _mailtype;}}
        public int DescriptionType{get{return _descriptionType;} set {_descriptionType = value;}}
        public int BtnType { get { return _btnType; } set { _btnType = value; } }
        public ulong Deadtime { get { return _deadtime; } }
        public ulong Money { get { return _money; } }
        public uint Param1 { get { return _param1; } }
        public uint Param2 { get { return _param2; } }
        public long Param3 { get { return _param3; } }
        public string ParamStr { get { return _paramStr; } }
        

        public MailDataBase(uint Id, string fromGid, int mailtype, int descriptionType, int btnType, ulong deadtime, ulong money, uint param1, uint param2, long param3, string des)
        {
            _dwId = Id;
            _strFromGid = fromGid;
            _mailtype = mailtype;
            _descriptionType = descriptionType;
            _btnType = btnType;
            _deadtime = deadtime;
            _money = money;
            _param1 = param1;
            _param2 = param2;
            _param3 = param3;
            _paramStr = des;
            _bOk = false;
            GetAndCheckMailExData();
        }

        public void GetAndCheckMailExData()
        {
            // A sender of "0" needs no friend lookup and counts as ready at once.
            if (_strFromGid == "0")
            {
                _bOk = true;
                return;
            }
            _bOk = SingletonBase<Player>.Instance.PlayerFriend.checkFriendDataExists(_strFromGid);
            // The request does not change _bOk; a later call to this method has to check the cache
            // again.
            if (!_bOk)
            {
                SingletonBase<Player>.Instance.PlayerFriend.DoGetFriendShareData(_strFromGid);
            }
        }
    }
}

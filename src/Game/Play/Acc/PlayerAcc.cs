/*
 * Account record filled in during login. It holds the account ID, name, whether a game or web
 * account exists, and the web login UID, type and password, plus a device ID read from Unity.
 */
using UnityEngine;

namespace Game.Play.Acc
{
    public sealed class PlayerAcc
    {
        /// <summary>
        /// Sets every string to empty rather than null and every number to 0.
        /// </summary>
        public PlayerAcc()
        {
            accId = 0;

            name = string.Empty;
            InGameAccount = 0;

            LoginWebUid = string.Empty;
            LoginWebType = 0;
            LoginWebPwd = string.Empty;
        }

        /// <summary>
        /// 帳號ID(由登入時傳回)
        /// </summary>
        public uint accId { get; set; }

        //strName
        public string name { get; set; }

        /// <summary>
        /// 此帳號有遊戲帳號或綁定Web帳號
        /// 0:沒有遊戲帳號或綁定Web帳號(離線版)
        /// 1:有遊戲帳號或綁定Web帳號(在線上版)
        /// </summary>
        public int InGameAccount { get; set; }

        /// <summary>
        /// 裝置的唯一ID
        /// </summary>
        public string deviceUid
        {
            get
            {
                // Read from SystemInfo.deviceUniqueIdentifier on each access and not stored in
                // this object.
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Web模式下的登入UID值
        /// 登入遊戲伺服器後此參數為前端Web端登入UID值
        /// </summary>
        public string LoginWebUid { get; set; }

        /// <summary>
        /// 前端Web登入模式
        /// </summary>
        public int LoginWebType { get; set; }

        /// <summary>
        /// 前端Web登入密碼
        /// </summary>
        public string LoginWebPwd { get; set; }
    }
}

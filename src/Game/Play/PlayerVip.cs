/*
 * Holds the player's VIP level and spending figures and notifies listeners when they change.
 * OnPlayerVip reads three ints from a server packet, writes them through the Player singleton's
 * PlayerVip instance, then calls onUpdateVipInfo if any handler is attached.
 */
using Game.Core.TcpNet;
using Game.Core.Common;
using TcpNet;

namespace Game.Play
{
    public class PlayerVip
    {
        public delegate void onUpdateInfo();

        public onUpdateInfo onUpdateVipInfo;

        public PlayerVip()
        {
            VipLevel = -1;
            PayedUSD = 0;
            NeedPayUSD = 0;
        }
        public static readonly int MaxVipLevel = 10;

        int _payedUSD;
        int _needPayUSD;

        public void OnUpdateVipInfo()
        {
            if (onUpdateVipInfo != null)
            {
                onUpdateVipInfo();
            }
        }

        public int VipLevel { set; get; }

        public int PayedUSD
        {
            // The setter divides by 100 with integer division, which drops the remainder: setting
            // 1999 stores 19.
            set { _payedUSD = value / 100; }
            get { return _payedUSD; }
        }

        public int NeedPayUSD
        {
            set { _needPayUSD = value / 100; }
            get { return _needPayUSD; }
        }

        public void OnPlayerVip(FlashResponseBase prt)
        {
            // The fields are read in a fixed order: level, then the paid amount, then the needed
            // amount. Reading them in another order would swap the values.
            int vipLevel = prt.readInt();
            int payedUSD = prt.readInt();
            int needPay = prt.readInt();

            SingletonBase<Player>.Instance.PlayerVip.VipLevel = vipLevel;
            SingletonBase<Player>.Instance.PlayerVip.PayedUSD = payedUSD;
            SingletonBase<Player>.Instance.PlayerVip.NeedPayUSD = needPay;

            OnUpdateVipInfo();
        }
    }

}

/*
 * Shows one VIP level's title and six rate lines. Setting VipLevel stores the level and
 * immediately rebuilds the labels from the VIP setting table. A level set only in the inspector
 * shows nothing until the property is assigned.
 */
using System;
using UnityEngine;

using Game.Core.Common;
using Game.Core.Scene;
using Game.Play;
using Game.Common;
using Game.Design.Table;
using Game.Core.Design;

namespace Game.Option.Vip
{
    public class VipSample : MonoBehaviour
    {
        [SerializeField]
        private UILabel _titleLabel;
        [SerializeField]
        private UILabel[] _detailsRateLabel;
        [SerializeField]
        private int _vipLevel;

        public int VipLevel
        {
            set
            {
                _vipLevel = value;
                UpdateDetails(_vipLevel);
            }

            get
            {
                return _vipLevel;
            }
        }

        private void UpdateDetails(int vipLevel)
        {
            // Each rate is scaled to a whole percent; a rate of 1.15 becomes 115 after rounding.
            int iTo_GF = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetGiftReceiveRate(VipLevel) * 100));
            int iTo_GT = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetGiftSendRate(VipLevel) * 100));
            int iTo_SR = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetSignRate(VipLevel) * 100));
            int iTo_TR = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetTimeRewardRate(VipLevel) * 100));
            int iTo_PR = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetPayBonusRate(VipLevel) * 100));
            int iTo_ER = System.Convert.ToInt32(Mathf.Round(SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetExpRate(VipLevel) * 100));

            // The title uses the parameter while the rates read the VipLevel property. Both hold
            // the same value because the setter passes _vipLevel.
            _titleLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.VIP_TITLE_LABEL), vipLevel);
            // _detailsRateLabel needs at least six entries, in this order: gift receive, gift
            // send, sign, time reward, pay bonus, exp.
            _detailsRateLabel[0].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_GF);
            _detailsRateLabel[1].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_GT);
            _detailsRateLabel[2].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_SR);
            _detailsRateLabel[3].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_TR);
            // Subtracts 100, so a pay bonus rate of 1.15 shows as 15, only the part above 100%.
            _detailsRateLabel[4].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_PR - 100);
            _detailsRateLabel[5].text = string.Format(SysMsg.GetMsgText(SysMsgID.SIGN_VIP_RATE), iTo_ER);
        }
    }

}

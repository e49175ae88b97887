using Game.Core.Common;
using Game.Core.Design;
using Game.Design.Table;

namespace Game.Common
{
    /// <summary>
    /// System message texts from the sys_msg design table, in the player's language.
    /// </summary>
    public static class SysMsg
    {
        public static string GetMsgText(SysMsgID id)
        {
            return GetMsgTextByIndex((int)id);
        }

        public static string GetMsgTextByIndex(int index)
        {
            return SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg(index);
        }
    }
}

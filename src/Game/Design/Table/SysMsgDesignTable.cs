/*
 * Returns a system message by id from the sys_msg sheet, in the player's language.
 */
using Game.Core.Common;
using Game.Design.Row;
using Game.Play;

namespace Game.Design.Table
{
    public class SysMsgDesignTable : DesignTable<SysMsgDesignData>
    {
        public SysMsgDesignTable()
        {
            this.fileName = "sys_msg";
        }

        public string GetMsg(int id)
        {
            SysMsgDesignData sysData = GetDesignData(id);
            if (sysData == null)
                return string.Empty;
            
            // Taiwan reads msg and English reads msg_english. Any other language gets an empty
            // string, as does a missing id.
            switch (SingletonBase<Player>.Instance.PlayerSetting.Language)
            {
                case global::Game.Common.BuildLanguage.Taiwan:
                    return sysData.msg;
                case global::Game.Common.BuildLanguage.English:
                    return sysData.msg_english;
            }
            return string.Empty;
        }
    }
}

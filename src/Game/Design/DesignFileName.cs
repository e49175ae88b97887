/*
 * Names the design data files as string constants and collects most of them into DESIGN_FILES.
 */
using Game.Core.Common;
using Game.Design.Row;

namespace Game.Design
{
    public static class DesignFileName
    {
        public const string DESIGN_HORSE_TEST = "test";
        public const string DESIGN_HORSE_DATA = "horse_data";
        public const string DESIGN_HR_SIGN_IN = "sign";
        public const string DESIGN_LEVEL_SETTING = "level_setting";
        public const string DESIGN_BULLETIN = "bulletin";
        public const string DESIGN_ACHIEVEMENT = "achieve";
        public const string DESIGN_LOAD_ASSET = "load_asset";
        public const string DESIGN_VIP_SETTING = "vip_setting";
        public const string DESIGN_TABLE_LIST = "hr_table";
        public const string DESIGN_MAIL_DES = "mail_describe";
        public const string DESIGN_SYS_MSG = "sys_msg";
        public const string DESIGN_PAY_ITEM = "pay_item";
        public const string DESIGN_QUEST = "quest";
        public const string DESIGN_NAME_AUTO = "name_auto";
        public const string DESIGN_NAME_FILTER = "name_filter";
        public const string DESIGN_PACKET = "packet";

        /// <summary>
        /// This list is separate from the constants above: declaring a constant does not add it
        /// here. Any file meant to belong to this set must be listed explicitly, in whatever order
        /// consumers of the array expect.
        /// </summary>
        public static string[] DESIGN_FILES  = { DESIGN_HORSE_TEST,  DESIGN_HORSE_DATA, DESIGN_HR_SIGN_IN,
            DESIGN_LEVEL_SETTING, DESIGN_BULLETIN, DESIGN_ACHIEVEMENT, DESIGN_LOAD_ASSET,
            DESIGN_VIP_SETTING, DESIGN_TABLE_LIST, DESIGN_MAIL_DES, DESIGN_SYS_MSG, DESIGN_QUEST,
            DESIGN_NAME_AUTO, DESIGN_NAME_FILTER, DESIGN_PACKET };
    }
}

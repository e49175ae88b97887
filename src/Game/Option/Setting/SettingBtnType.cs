using UnityEngine;

namespace Game.Option.Setting
{
	/// <summary>
	/// 設定按鈕類型
	/// </summary>
	public class SettingBtnType : MonoBehaviour
	{
		public SETTINGOBJ setting;
		/// <summary>
		/// 設定按鈕類型
		/// </summary>
		public enum SETTINGOBJ
		{
			/// <summary>
			/// Set btn to let user invite friend to JOIN SOCIAL GROUP.
			/// </summary>
			SETTING_POST2SOCIALGROUP,

			/// <summary>
			/// Set btn to control ranking.
			/// </summary>
			SETTING_RANKING_NODIFY,
			
			/// <summary>
			/// Set btn to control shop page notify.
			/// </summary>
			SETTING_SHOPACT_NODIFY,
			
			/// <summary>
			/// Set btn to control special act page notify.
			/// </summary>
			SETTING_SPECIALACT_NODIFY,
			
			/// <summary>
			/// Set btn to control timely get notify.
			/// </summary>
			SETTING_TIMELYGET_NODIFY,
			
			/// <summary>
			/// Set btn to control Sign Daily notify.
			/// </summary>
			SETTING_SIGNDAILY_NODIFY,

	        /// <summary>
	        /// Set btn to control Limited12 notify.
	        /// </summary>
	        SETTING_LIMITED12_NODIFY,

	        /// <summary>
	        /// Set btn to control Limited20 notify.
	        /// </summary>
	        SETTING_LIMITED20_NODIFY
		}
	}
}

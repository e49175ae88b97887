/*
 * Singleton GameObject that, on Awake, adds one component for each type listed in
 * dataContainerDefine.dataContainers, then hands those components out by type. GetRacingSound
 * picks one of two sound components by the player's language setting.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.Data;
using Game.Core.Common;

namespace Game.Core.Data
{
		public class DataContainerManager : SingletonBase<DataContainerManager>
		{
				private Dictionary<System.Type, Object> _type2container;
				
				public DataContainerManager ()
				{	
			
				}
		
				/// <summary>
				/// Returns null when T is not among the components on this object.
				/// </summary>
				public T GetDataContainer<T> () where T : Component
				{
						return GetComponent<T> ();
				}
				#region Unity appearant functions
				void Awake ()
				{
						init ();
			
						gameObject.GetComponent (string.Empty);
				}
				#endregion
				private void init ()
				{
						for (int i=0; i<dataContainerDefine.dataContainers.Length; ++i) {
								// Each listed type is added as a new component on this singleton's
								// GameObject.
								gameObject.AddComponent (dataContainerDefine.dataContainers [i]);
						}
				}
				/// <summary>
				/// 根据当前客户端语言选择合适的、匹配的语音模块  
				/// </summary>
				/// <returns><c>RacingSoundBase</c> the raing sound.</returns>
				public RacingSoundBase GetRacingSound ()
					{
						// The Taiwan language gets the Taiwan sound component, and every other
						// language gets the English one. Reading Player.Instance creates that
						// singleton if it does not exist yet.
						if (SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language == Game.Common.BuildLanguage.Taiwan) {
								return GetComponent<RacingSoundTaiwan> () as RacingSoundBase;
						} else {
								return GetComponent<RacingSoundEnglish> () as RacingSoundBase;
						}			
				}
		}
		
}

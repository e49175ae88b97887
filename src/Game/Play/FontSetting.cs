/*
 * Singleton component that, on Awake, indexes the inspector-assigned font lists by asset name so
 * fonts can be looked up by string. Its properties expose the lists and the static-font flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Play
{
	public class FontSetting : Game.Core.Common.SingletonBase<FontSetting>
	{
		const string mainFont = "SourceHanSansTC-Medium";
		const string mainFontRoot = "font";

		public List<Font> fonts;
		public List<UIFont> numFont;
		public bool useStaticFonts = false;
		
		public Dictionary<string, Font> str2FontDic = new Dictionary<string, Font> ();
		public Dictionary<string, UIFont> str2UIFontDic = new Dictionary<string, UIFont> ();

		void Awake ()
		{
			
			// A second instance destroys its own GameObject, so only the one that Instance
			// resolves to is kept.
			if (FontSetting.Instance.gameObject != this.gameObject) {
				GameObject.Destroy (this.gameObject);
			}

			// Dictionary.Add throws on a repeated key, so every font in each list needs a distinct
			// name.
			for (int i = 0; i < fonts.Count; i++) {
				str2FontDic.Add (fonts[i].name, fonts[i]);
			}

			for (int i = 0; i < numFont.Count; i++) {
				str2UIFontDic.Add (numFont[i].name, numFont[i]);
			}
		}

		public bool IsReady {
			get { return true; }
		}

		public Font Fonts
		{
			get
			{
				// Throws when the list is empty.
				return fonts[0];
			}
		}

		public List<UIFont> NumFont 
		{
			get 
			{
				return numFont;
			}
		}

		public bool UseStaticFonts {
			get { return useStaticFonts; }
		}

	}
}

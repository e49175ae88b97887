/*
 * Holds three shared RGBA colours, components from 0 to 1, that HorseInfo uses for stat labels.
 */
using UnityEngine;

namespace Game.Gamble
{
	public static class HorseInfoDefine
	{
		public static Color COLOR_BLUE = new Color (0f, 0.58f, 0.992f, 1f);
		public static Color COLOR_RED = new Color (0.992f, 0.365f, 0.522f, 1f);
		public static Color COLOR_GREEN = new Color (0.271f, 0.573f, 0f, 1f);
	}
}

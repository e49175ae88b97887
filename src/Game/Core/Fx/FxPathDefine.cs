/*
 * Root folder for particle effects under FilePath.ArtPath, computed once when the class is
 * initialized.
 */
using Game.Core.Common;

namespace Game.Core.Fx {
	public static class FxPathDefine {
		public static readonly string Root = FilePath.ArtPath + "/fx/particle";
	}
}

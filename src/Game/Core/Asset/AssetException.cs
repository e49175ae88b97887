/*
 * Builds the message text for an asset loading or downloading error from an AssetExceptionNo code
 * and its arguments. The constructor passes both unchanged to ExceptionBase, and ToMessage picks
 * one fixed format for each code.
 */
using Game.Core.Common;

namespace Game.Core.Asset
{
	/// <summary>
	/// Asset异常类
	/// </summary>
	public sealed class AssetException : ExceptionBase
	{
		public AssetException(int no, params object[] args)
			: base(no, args)
		{
		}

		/// <summary>
		/// Each code reads a fixed number of arguments: none for DOWNLOAD_HOLDER_ERROR, and three
		/// for LOAD_OBJECT_NOT_IN_BUNDLE and DOWNLOAD_FILE_FAILURE. Passing fewer throws
		/// IndexOutOfRangeException while the message is built, and extra arguments are ignored.
		/// </summary>
		protected override string ToMessage(int no, params object[] args)
		{
			switch (no)
			{
				case AssetExceptionNo.LOAD_OBJECT_TIMEOUT:
					return string.Format("Load object timeout: {0}", args[0]);
				// For example, LOAD_OBJECT_ERROR with arguments ("ui/bg", "timeout") gives "Load
				// object error: ui/bg (timeout)".
				case AssetExceptionNo.LOAD_OBJECT_ERROR:
					return string.Format("Load object error: {0} ({1})", args[0], args[1]);
				case AssetExceptionNo.LOAD_OBJECT_NOT_EXIST:
					return string.Format("Object '{0}' does not exist in {1}", args[0], args[1]);
				case AssetExceptionNo.LOAD_OBJECT_NOT_IN_BUNDLE:
					return string.Format("Object '{0}' ({1}) is not in bundle {2}", args[0], args[1], args[2]);
				case AssetExceptionNo.DOWNLOAD_FILE_TIMEOUT:
					return string.Format("Download file timeout: {0}", args[0]);
				case AssetExceptionNo.DOWNLOAD_FILE_ERROR:
					return string.Format("Download file error: {0} ({1})", args[0], args[1]);
				case AssetExceptionNo.DOWNLOAD_FILE_FAILURE:
					return string.Format("Downloaded file '{0}' ({1}) is empty: {2}", args[0], args[1], args[2]);
				case AssetExceptionNo.DOWNLOAD_ABD_TIMEOUT:
					return string.Format("Download asset bundle timeout: {0}", args[0]);
				case AssetExceptionNo.DOWNLOAD_ABD_ERROR:
					return string.Format("Download asset bundle error: {0} ({1})", args[0], args[1]);
				case AssetExceptionNo.DOWNLOAD_HOLDER_TIMEOUT:
					return string.Format("Download asset bundle holder timeout: {0}", args[0]);
				case AssetExceptionNo.DOWNLOAD_HOLDER_ERROR:
					return "Download asset bundle holder error";
				// A code with no case here gives an empty message rather than throwing.
				default:
					return string.Empty;
			}
		}
	}
}

using System.IO;

namespace Decoder.Base
{
	/// <summary>
	/// Holds the path handed to the program at start and turns paths into full paths and titles.
	/// </summary>
	public static class PathHelper
	{
		private static string _startPath = string.Empty;

		public static void SetStartPath (string path)
		{
			_startPath = path ?? string.Empty;
		}

		/// <summary>
		/// The path handed in at start, or string.Empty when there was none.
		/// </summary>
		public static string GetStartPath ()
		{
			return _startPath;
		}

		/// <summary>
		/// The path made full, from the current folder, with no trailing separator, so that the
		/// protected file of a folder is written beside it.
		/// </summary>
		public static string GetFullPath (string path)
		{
			return Path.GetFullPath (path).TrimEnd (Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// The title for a path: its last segment, a trailing separator aside.
		/// </summary>
		public static string GetTitle (string path)
		{
			return Path.GetFileName (path.TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
		}
	}
}

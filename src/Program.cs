using System;
using System.Windows.Forms;
using Decoder.Base;

internal static class Program
{
	/// <summary>
	/// The first argument, when there is one, is the file or folder to protect.
	/// </summary>
	[STAThread]
	private static void Main (string[] args)
	{
		PathHelper.SetStartPath (args.Length > 0 ? args[0] : string.Empty);
		Application.Run (new MainForm (null));
	}
}

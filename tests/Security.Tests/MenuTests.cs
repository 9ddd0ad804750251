/*
 * Tests of the main menu on a copy that is not registered, since the licence server confirms no
 * licence: which screens open, how the file editor replaces the main window, and how Help starts
 * its viewer.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
	public class MenuTests
	{
		[Fact]
		public void CreateFile_EditorTakesMainWindowsPlace ()
		{
			var form = FormDriver.Start (string.Empty);
			FormDriver.ClickMenu (form, "optionsMenu", "createFileMenuItem");
			var editor = FormDriver.OpenForm<FileEditorForm> ();
			Assert.NotNull (editor);
			Assert.False (form.Visible);

			FormDriver.Find<TextBox> (editor, "txt_content").Text = "new text";
			FormDriver.Find<Button> (editor, "btn_secure").PerformClick ();
			// On a copy that is not registered, Secure File opens NotRegisteredForm instead of a
			// save dialog.
			Assert.NotNull (FormDriver.OpenForm<NotRegisteredForm> ());

			// Closing the editor closes the main window it replaced, which disposes it.
			editor.Close ();
			Application.DoEvents ();
			Assert.True (form.IsDisposed);
			FormDriver.CloseOtherForms (null);
		}

		[Fact]
		public void Menu_OpensScreensOfFreeCopy ()
		{
			var form = FormDriver.Start (string.Empty);
			FormDriver.ClickMenu (form, "optionsMenu", "decodeScreenMenuItem");
			Assert.NotNull (FormDriver.OpenForm<NotRegisteredForm> ());
			// The first NotRegisteredForm is closed so that the next check finds the one opened by
			// Register.
			FormDriver.CloseOtherForms (form);
			FormDriver.ClickMenu (form, "optionsMenu", "registerMenuItem");
			Assert.NotNull (FormDriver.OpenForm<NotRegisteredForm> ());
			FormDriver.ClickMenu (form, "optionsMenu", "buyMenuItem");
			Assert.NotNull (FormDriver.OpenForm<UpgradeForm> ());
			FormDriver.ClickMenu (form, "helpMenu", "aboutMenuItem");
			Assert.NotNull (FormDriver.OpenForm<AboutForm> ());
			Assert.Null (FormDriver.OpenForm<ActivateForm> ());
			Assert.Null (FormDriver.OpenForm<RegisterForm> ());
			FormDriver.CloseOtherForms (null);
		}

		[Fact]
		public void Help_StartsHelpViewerWithHelpPath ()
		{
			// touch, as the viewer, leaves a file named after the help path in the current folder.
			var folder = FormDriver.TempFolder ();
			Directory.SetCurrentDirectory (folder);
			Environment.SetEnvironmentVariable ("MONO_HELP_VIEWER", "touch");
			var form = FormDriver.Start (string.Empty);
			FormDriver.ClickMenu (form, "helpMenu", "helpMenuItem");
			var shown = Path.Combine (folder, "[hidden string 1883081217]");
			// The viewer runs as a separate process, so the test polls up to 50 times, 100 ms
			// apart, about five seconds in all.
			for (var wait = 0; wait < 50 && !File.Exists (shown); wait++)
			{
				Thread.Sleep (100);
			}
			Assert.True (File.Exists (shown));
			form.Dispose ();
		}
	}
}

/*
 * Test helpers that drive the real windows on the test thread: FormDriver starts MainForm the way
 * Program.Main does and finds, fills and clicks its controls, and MessageBoxAnswerer dismisses
 * message boxes from a timer. The start path, open windows, current folder and environment are
 * process-wide, so tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Decoder.Base;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Security.Tests
{
	/// <summary>
	/// Starts the main window as Program does and works its controls as a user would.
	/// </summary>
	internal static class FormDriver
	{
		public static MainForm Start (string path)
		{
			PathHelper.SetStartPath (path);
			var form = new MainForm (null);
			form.Show ();
			// DoEvents lets the window's load and first layout run before the test reads its
			// controls.
			Application.DoEvents ();
			return form;
		}

		public static T Find<T> (Form form, string name) where T : Control
		{
			// Single throws unless exactly one control of that name exists anywhere in the form.
			return (T) form.Controls.Find (name, true).Single ();
		}

		public static void ClickMenu (Form form, string menu, string item)
		{
			((ToolStripMenuItem) form.MainMenuStrip.Items[menu]).DropDownItems[item].PerformClick ();
			Application.DoEvents ();
		}

		public static void TypePasswords (Form form, string password, string confirmation)
		{
			Find<TextBox> (form, "txt_confirmPassword").Text = password;
			Find<TextBox> (form, "txt_password").Text = confirmation;
		}

		public static string TempFolder ()
		{
			var folder = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (folder);
			return folder;
		}

		public static T OpenForm<T> () where T : Form
		{
			return Application.OpenForms.OfType<T> ().LastOrDefault ();
		}

		public static void CloseOtherForms (Form keep)
		{
			// The list is copied first because disposing a form removes it from
			// Application.OpenForms; passing null disposes every open form.
			foreach (var form in Application.OpenForms.Cast<Form> ().Where (form => form != keep).ToList ())
			{
				form.Dispose ();
			}
		}
	}

	/// <summary>
	/// Answers each message box that opens with the given buttons in turn, and keeps its text.
	/// </summary>
	internal sealed class MessageBoxAnswerer : IDisposable
	{
		private readonly Timer _timer = new Timer ();
		private readonly Queue<string> _answers;

		public readonly List<string> Messages = new List<string> ();

		public MessageBoxAnswerer (params string[] answers)
		{
			_answers = new Queue<string> (answers);
			_timer.Interval = 100;
			_timer.Tick += (sender, e) => Answer ();
			_timer.Start ();
		}

		private void Answer ()
		{
			// A Windows Forms Timer ticks on the UI thread, so this runs inside the message box's
			// modal loop; the box is found by type name and read through private fields by
			// reflection.
			var box = Application.OpenForms.Cast<Form> ().ToList ().FirstOrDefault (form => form.GetType ().Name == "MessageBoxForm");
			if (box == null || _answers.Count == 0)
			{
				return;
			}
			var flags = BindingFlags.NonPublic | BindingFlags.Instance;
			Messages.Add ((string) box.GetType ().GetField ("msgbox_text", flags).GetValue (box));
			// Ampersands are stripped so that mnemonic labels such as &Yes match; First throws
			// when no button carries the answer.
			var answer = _answers.Dequeue ();
			((Button[]) box.GetType ().GetField ("buttons", flags).GetValue (box))
				.First (button => button != null && button.Text.Replace ("&", string.Empty) == answer).PerformClick ();
		}

		public void Dispose ()
		{
			_timer.Dispose ();
		}
	}
}

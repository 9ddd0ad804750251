/*
 * End-to-end tests of securing files through the main window, plus one direct call to FileSaver:
 * each test works the controls through FormDriver, answers the confirmation boxes with
 * MessageBoxAnswerer, then decrypts the written .secured file with the same password to check what
 * was stored.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Decoder.Base;
using Xunit;

namespace Security.Tests
{
	public class CreateFileTests
	{
		[Fact]
		public void SecureFile_FromStartPath_WritesEncryptedFileAndExits ()
		{
			var path = Path.Combine (FormDriver.TempFolder (), "note.txt");
			File.WriteAllText (path, "hello world");
			var form = FormDriver.Start (path);
			Assert.Equal ("note.txt", FormDriver.Find<TextBox> (form, "txt_title").Text);
			FormDriver.TypePasswords (form, "Abc12345!", "Abc12345!");
			// The answerer must be running before the click, because the message box blocks inside
			// PerformClick until it is answered.
			using (var answerer = new MessageBoxAnswerer ("Yes"))
			{
				FormDriver.Find<Button> (form, "btn_proceed").PerformClick ();
			}

			var secured = SecuredFile.Read (path + ".secured", "Abc12345!");
			Assert.Equal ("note.txt", secured.FileName);
			Assert.False (secured.HasFolderStructure);
			// Only the date is compared: the stored expiry is expected two days on, and its time
			// of day is not checked.
			Assert.Equal (DateTime.Now.AddDays (2).Date, new DateTime (secured.ExpireTicks).Date);
			Assert.Equal ("hello world", Encoding.UTF8.GetString (secured.Data));
			Assert.True (form.IsDisposed);
		}

		[Fact]
		public void SaveAs_Folder_WritesZipOfItsFiles ()
		{
			var folder = Path.Combine (FormDriver.TempFolder (), "papers");
			Directory.CreateDirectory (folder);
			File.WriteAllText (Path.Combine (folder, "a.txt"), "first");
			File.WriteAllText (Path.Combine (folder, "b.txt"), "second");
			var form = FormDriver.Start (string.Empty);
			var saveAs = FormDriver.Find<Button> (form, "btn_saveAs");
			Assert.True (saveAs.Visible);
			Assert.Equal (string.Empty, FormDriver.Find<TextBox> (form, "txt_title").Text);

			// The browse window takes the folder's path typed in its edit box.
			var timer = new Timer { Interval = 100 };
			// Save As opens Browse modally, so PerformClick does not return until it closes; the
			// timer ticks inside that modal loop, finds the window, types the path and presses OK.
			timer.Tick += (sender, e) =>
			{
				var browse = Application.OpenForms.Cast<Form> ().FirstOrDefault (open => open.Text == "Browse");
				if (browse != null)
				{
					timer.Stop ();
					// The trailing separator checks that the chosen path loses it, so the title
					// reads papers and the output lands beside the folder.
					browse.Controls.OfType<TextBox> ().Single ().Text = folder + Path.DirectorySeparatorChar;
					((Button) browse.AcceptButton).PerformClick ();
				}
			};
			timer.Start ();
			saveAs.PerformClick ();
			timer.Dispose ();
			Assert.Equal ("papers", FormDriver.Find<TextBox> (form, "txt_title").Text);

			FormDriver.TypePasswords (form, "Abc12345!", "Abc12345!");
			using (var answerer = new MessageBoxAnswerer ("Yes"))
			{
				FormDriver.Find<Button> (form, "btn_proceed").PerformClick ();
			}

			var secured = SecuredFile.Read (folder + ".secured", "Abc12345!");
			Assert.True (secured.HasFolderStructure);
			using (var zip = new ZipArchive (new MemoryStream (secured.Data)))
			{
				Assert.Equal (new[] { "a.txt", "b.txt" }, zip.Entries.Select (entry => entry.FullName).OrderBy (name => name));
			}
		}

		[Fact]
		public void SecureFile_MissingStartFile_ShowsIoMessageAndKeepsInput ()
		{
			var path = Path.Combine (FormDriver.TempFolder (), "gone.txt");
			var form = FormDriver.Start (path);
			FormDriver.TypePasswords (form, "Abc12345!", "Abc12345!");
			// Yes confirms the save; OK dismisses the error box that follows the failed read.
			using (var answerer = new MessageBoxAnswerer ("Yes", "OK"))
			{
				FormDriver.Find<Button> (form, "btn_proceed").PerformClick ();
				Assert.Contains ("must know where it can retrieve data from", answerer.Messages.Last ());
			}

			Assert.True (form.Visible);
			Assert.Equal ("gone.txt", FormDriver.Find<TextBox> (form, "txt_title").Text);
			Assert.False (File.Exists (path + ".secured"));
			form.Dispose ();
		}

		[Fact]
		public void FileSaver_WithoutPassword_RaisesDecodingException ()
		{
			var path = Path.Combine (FormDriver.TempFolder (), "data");
			var file = new FileWrapper ();
			file.FileName = "data";
			file.Data = new byte[] { 1, 2, 3 };

			// Save checks the password before it opens any stream, so the throw leaves no output
			// file behind.
			Assert.Throws<DecodingException> (() => FileSaver.Save (path, file));
			Assert.False (File.Exists (path + ".secured"));
		}
	}
}

using System.Windows.Forms;
using Decoder.Controls.PasswordStrength;
using Xunit;

namespace Security.Tests
{
	public class PasswordTests
	{
		[Fact]
		public void TypingPassword_ShowsItsStrength ()
		{
			var form = FormDriver.Start (string.Empty);
			var meter = FormDriver.Find<PasswordStrengthControl> (form, "passwordStrength1");
			// Each score is checked right after Text is set, so the meter must update within that
			// set.
			var box = FormDriver.Find<TextBox> (form, "txt_confirmPassword");

			box.Text = "password";
			// Scores map to labels: 4 is Very Weak, 6 is Secure and 10 is Perfect.
			Assert.Equal (4, meter.Strength);
			Assert.Equal ("Password Strength: Very Weak", meter.StrengthText);
			box.Text = "abc12345";
			Assert.Equal (6, meter.Strength);
			Assert.Equal ("Password Strength: Secure", meter.StrengthText);
			box.Text = "Abc12345!";
			Assert.Equal (10, meter.Strength);
			Assert.Equal ("Password Strength: Perfect", meter.StrengthText);
			form.Dispose ();
		}

		[Fact]
		public void SecureFile_RefusesMissingUnmatchedOrWeakPassword ()
		{
			var form = FormDriver.Start (FormDriver.TempFolder ());
			var proceed = FormDriver.Find<Button> (form, "btn_proceed");
			// One OK per refusal. A fourth box would stay open.
			using (var answerer = new MessageBoxAnswerer ("OK", "OK", "OK"))
			{
				FormDriver.TypePasswords (form, string.Empty, string.Empty);
				proceed.PerformClick ();
				FormDriver.TypePasswords (form, "Abc12345!", "Abc12345?");
				proceed.PerformClick ();
				// The passwords match but are too weak.
				FormDriver.TypePasswords (form, "abcdef!", "abcdef!");
				proceed.PerformClick ();

				// Each refused click shows exactly one box, in order.
				Assert.Equal (3, answerer.Messages.Count);
				Assert.Contains ("please enter the password", answerer.Messages[0]);
				Assert.Contains ("passwords don’t match", answerer.Messages[1]);
				Assert.Contains ("password is too weak", answerer.Messages[2]);
			}
			form.Dispose ();
		}
	}
}

using System.Security;
using System.Windows.Forms;
using Decoder.Base;

namespace Decoder.Controls.SecureTextbox
{
	/// <summary>
	/// A text box whose text is given out as a SecureString.
	/// </summary>
	public class SecureTextBox : TextBox
	{
		/// <summary>
		/// A read-only copy of the box's text; setting it fills the box, and null empties it.
		/// </summary>
		public SecureString SecureText
		{
			get
			{
				var secure = new SecureString ();
				foreach (var c in Text)
				{
					secure.AppendChar (c);
				}
				secure.MakeReadOnly ();
				return secure;
			}
			set
			{
				Text = value == null ? string.Empty : SecureStringText.Read (value);
			}
		}

		/// <summary>
		/// The characters typed.
		/// </summary>
		public char[] CharacterData
		{
			get { return Text.ToCharArray (); }
		}
	}
}

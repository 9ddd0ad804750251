using System;

namespace Decoder.Base
{
	/// <summary>
	/// Raised when a protected file cannot be made; its message is shown to the user.
	/// </summary>
	public class DecodingException : Exception
	{
		public DecodingException (string message) : base (message)
		{
		}
	}
}

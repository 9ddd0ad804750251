using System.Runtime.InteropServices;
using System.Security;

namespace Decoder.Base
{
	public static class SecureStringText
	{
		/// <summary>
		/// The text of a SecureString, read through unmanaged memory that is zeroed afterwards.
		/// </summary>
		public static string Read (SecureString secure)
		{
			var pointer = Marshal.SecureStringToGlobalAllocUnicode (secure);
			try
			{
				return Marshal.PtrToStringUni (pointer);
			}
			finally
			{
				Marshal.ZeroFreeGlobalAllocUnicode (pointer);
			}
		}
	}
}

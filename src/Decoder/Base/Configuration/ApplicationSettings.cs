using System;
using System.Security.Cryptography;
using System.Text;

namespace Decoder.Base.Configuration
{
	/// <summary>
	/// The program's settings: this copy's thumbprint and whether it is registered.
	/// </summary>
	public class ApplicationSettings
	{
		public static readonly ApplicationSettings Instance = new ApplicationSettings ();

		private ApplicationSettings ()
		{
			using (var sha = SHA1.Create ())
			{
				ThumbprintID = BitConverter.ToString (sha.ComputeHash (Encoding.UTF8.GetBytes (MachineInfo.GetMacAddress ()))).Replace ("-", string.Empty);
			}
			IsRegistered = LicenseServer.ConfirmLicense (ThumbprintID);
		}

		/// <summary>
		/// This copy's thumbprint, derived from this machine's address.
		/// </summary>
		public string ThumbprintID { get; private set; }

		/// <summary>
		/// Whether the licence server confirms a licence for this copy.
		/// </summary>
		public bool IsRegistered { get; private set; }

		public bool IsFreeVersion
		{
			get { return !IsRegistered; }
		}
	}
}

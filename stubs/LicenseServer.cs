// Stand-in for the licence server, which is not to be had here: it confirms no licence, ever.
namespace Decoder.Base.Configuration
{
	public static class LicenseServer
	{
		/// <summary>
		/// Asks whether a licence is held for the copy with this thumbprint; always refuses.
		/// </summary>
		public static bool ConfirmLicense (string thumbprintId)
		{
			return false;
		}
	}
}

/// <summary>
/// The licence screen, opened only on registered copies.
/// </summary>
internal sealed class LicenseForm : InformationForm
{
	internal LicenseForm ()
		: base ("Create License", "Creates a licence for a user of this program.")
	{
	}
}

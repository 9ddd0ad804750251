/// <summary>
/// The decode screen, opened only on registered copies.
/// </summary>
internal sealed class ActivateForm : InformationForm
{
	internal ActivateForm ()
		: base ("Decode Screen", "Decodes a protected file.")
	{
	}
}

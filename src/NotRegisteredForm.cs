/// <summary>
/// Shown in place of a screen that only a registered copy opens.
/// </summary>
internal sealed class NotRegisteredForm : InformationForm
{
	internal NotRegisteredForm ()
		: base ("Not Registered", "This copy of this program is not registered, so the screen you asked for needs a registered copy.")
	{
	}
}

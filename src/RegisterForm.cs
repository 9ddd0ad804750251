/// <summary>
/// The registration screen, opened only on registered copies.
/// </summary>
internal sealed class RegisterForm : InformationForm
{
	internal RegisterForm ()
		: base ("Register", "Registers this copy of this program.")
	{
	}
}

using System.Reflection;

/// <summary>
/// The program's name and version, from the assembly.
/// </summary>
internal sealed class AboutForm : InformationForm
{
	internal AboutForm ()
		: base ("About", Assembly.GetExecutingAssembly ().GetName ().Name + " " + Assembly.GetExecutingAssembly ().GetName ().Version)
	{
	}
}

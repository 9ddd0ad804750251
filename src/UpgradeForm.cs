/// <summary>
/// Says what a registered copy adds; it takes no payment.
/// </summary>
internal sealed class UpgradeForm : InformationForm
{
	internal UpgradeForm ()
		: base ("Upgrade", "A registered copy of this program adds:" + System.Environment.NewLine
			+ "- files that never expire;" + System.Environment.NewLine
			+ "- the users tree, to choose who may view a file;" + System.Environment.NewLine
			+ "- the access options of the Authorization tab.")
	{
	}
}

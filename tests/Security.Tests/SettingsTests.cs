using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Decoder.Base;
using Xunit;

namespace Security.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void FreeVersion_LocksOptionsAndListsUsers ()
		{
			// Lines hold group, name and MAC separated by tabs. The file sits beside the binaries
			// and is removed in finally.
			var users = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "users.txt");
			File.WriteAllLines (users, new[] { "Office\tdesk-1\t001122334455", "Home\tlaptop\t66778899AABB", "Office\tdesk-2\tCCDDEEFF0011" });
			try
			{
				var form = FormDriver.Start (FormDriver.TempFolder ());
				var date = FormDriver.Find<DateTimePicker> (form, "dteDate");
				Assert.False (date.Enabled);
				Assert.Equal (DateTime.Now.AddDays (2).Date, date.Value.Date);
				Assert.False (FormDriver.Find<CheckBox> (form, "checkBox1").Enabled);
				Assert.False (FormDriver.Find<GroupBox> (form, "groupBox2").Enabled);

				var tree = FormDriver.Find<TreeView> (form, "twUsers");
				Assert.False (tree.Enabled);
				// Groups keep first-seen order and repeated groups merge. This machine is added
				// last.
				Assert.Equal (new[] { "Office", "Home", Environment.MachineName }, tree.Nodes.Cast<TreeNode> ().Select (node => node.Text));
				// User nodes are keyed by MAC address.
				Assert.Equal (new[] { "001122334455", "CCDDEEFF0011" }, tree.Nodes[0].Nodes.Cast<TreeNode> ().Select (node => node.Name));
				Assert.Equal (MachineInfo.GetMacAddress (), tree.Nodes[2].Name);

				var options = (ToolStripMenuItem) form.MainMenuStrip.Items["optionsMenu"];
				// Available is checked rather than Visible, because Visible stays false while the
				// drop-down is closed.
				Assert.True (options.DropDownItems["buyMenuItem"].Available);
				Assert.False (options.DropDownItems["createLicenseMenuItem"].Available);
				form.Dispose ();
			}
			finally
			{
				File.Delete (users);
			}
		}
	}
}

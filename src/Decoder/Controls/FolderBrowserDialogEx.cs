/*
 * A folder picker built as a CommonDialog: RunDialog builds a fixed-size window with a tree rooted
 * at RootFolder, fills the tree one level at a time as nodes open, and on OK turns the selected
 * node, or the text in the edit box, into a full path in SelectedPath. Each node's Tag holds its
 * full path, except the empty placeholder child that marks a folder not yet read;
 * tree_BeforeExpand relies on that null Tag to tell a placeholder from real content.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Decoder.Base;

namespace Decoder.Controls
{
	/// <summary>
	/// Picks a folder, or a file too when ShowBothFilesAndFolders, from a tree under RootFolder,
	/// or from a path typed in the edit box.
	/// </summary>
	public class FolderBrowserDialogEx : CommonDialog
	{
		private TreeView _tree;
		private TextBox _editBox;

		public FolderBrowserDialogEx ()
		{
			// Reset gives Description, RootFolder and SelectedPath their starting values; the bool
			// options stay false until they are set.
			Reset ();
		}

		public string Description { get; set; }

		public Environment.SpecialFolder RootFolder { get; set; }

		public string SelectedPath { get; set; }

		public bool ShowBothFilesAndFolders { get; set; }

		public bool ShowEditBox { get; set; }

		public bool ShowFullPathInEditBox { get; set; }

		public bool NewStyle { get; set; }

		public bool ShowNewFolderButton { get; set; }

		public bool DontIncludeNetworkFoldersBelowDomainLevel { get; set; }

		public override void Reset ()
		{
			Description = string.Empty;
			RootFolder = Environment.SpecialFolder.Desktop;
			SelectedPath = string.Empty;
		}

		protected override bool RunDialog (IntPtr hwndOwner)
		{
			var root = Environment.GetFolderPath (RootFolder);
			using (var dialog = new Form ())
			{
				var description = new Label ();
				_tree = new TreeView ();
				_editBox = new TextBox ();
				var ok = new Button ();
				var cancel = new Button ();
				description.Location = new Point (8, 8);
				description.Size = new Size (304, 30);
				description.Text = Description;
				_tree.Location = new Point (8, 42);
				_tree.Size = new Size (304, 250);
				_tree.BeforeExpand += new TreeViewCancelEventHandler (tree_BeforeExpand);
				_tree.AfterSelect += new TreeViewEventHandler (tree_AfterSelect);
				_editBox.Location = new Point (8, 298);
				_editBox.Size = new Size (304, 20);
				_editBox.Visible = ShowEditBox;
				ok.Location = new Point (156, 326);
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				cancel.Location = new Point (237, 326);
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				dialog.ClientSize = new Size (320, 356);
				dialog.Controls.AddRange (new Control[] { description, _tree, _editBox, ok, cancel });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.Text = "Browse";
				AddChildren (_tree.Nodes, root);
				// ShowDialog blocks until OK or Cancel; Cancel, or closing the window, returns
				// false and leaves SelectedPath as it was.
				if (dialog.ShowDialog () != DialogResult.OK)
				{
					return false;
				}
				// A typed name is taken beside the selected node, or under the root folder.
				var node = _tree.SelectedNode;
				var path = node == null ? string.Empty : (string) node.Tag;
				// For example, with nothing selected and the box holding a rooted path such as
				// /data/papers/, Path.Combine returns that text unchanged and GetFullPath below
				// trims it to /data/papers; with a node selected, a plain name replaces the node's
				// last segment.
				if (ShowEditBox && _editBox.Text.Length > 0)
				{
					path = Path.Combine (node == null ? root : Path.GetDirectoryName (path), _editBox.Text);
				}
				// Nothing selected and nothing typed gives no path, which is reported the same way
				// as a cancel.
				if (path.Length == 0)
				{
					return false;
				}
				SelectedPath = PathHelper.GetFullPath (path);
				return true;
			}
		}

		/// <summary>
		/// Adds a folder's subfolders, and its files when ShowBothFilesAndFolders; a subfolder gets
		/// an empty child so that it can open, and is filled then.
		/// </summary>
		private void AddChildren (TreeNodeCollection nodes, string folder)
		{
			if (!Directory.Exists (folder))
			{
				return;
			}
			foreach (var path in Directory.GetDirectories (folder))
			{
				var node = nodes.Add (Path.GetFileName (path));
				node.Tag = path;
				node.Nodes.Add (string.Empty);
			}
			if (ShowBothFilesAndFolders)
			{
				foreach (var path in Directory.GetFiles (folder))
				{
					nodes.Add (Path.GetFileName (path)).Tag = path;
				}
			}
		}

		private void tree_BeforeExpand (object sender, TreeViewCancelEventArgs e)
		{
			// Only a folder still holding its lone placeholder is read; one already read, even an
			// empty one, is left alone.
			if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
			{
				e.Node.Nodes.Clear ();
				AddChildren (e.Node.Nodes, (string) e.Node.Tag);
			}
		}

		private void tree_AfterSelect (object sender, TreeViewEventArgs e)
		{
			_editBox.Text = ShowFullPathInEditBox ? (string) e.Node.Tag : e.Node.Text;
		}
	}
}

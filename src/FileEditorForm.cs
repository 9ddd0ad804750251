using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Decoder.Base;
using Decoder.Base.Configuration;

/// <summary>
/// A window to write a new file's text and secure it. It takes the place of the window that
/// launched it, and closes that window when it closes.
/// </summary>
internal sealed class FileEditorForm : Form
{
	private System.Windows.Forms.TextBox txt_content;
	private System.Windows.Forms.Button btn_secure;
	private System.Windows.Forms.SaveFileDialog sfdFile;

	private MainForm _launcher;
	private string _savePath;
	private FileWrapper _file;

	internal FileEditorForm ()
	{
		InitializeComponent ();
	}

	private void InitializeComponent ()
	{
		this.txt_content = new System.Windows.Forms.TextBox ();
		this.btn_secure = new System.Windows.Forms.Button ();
		this.sfdFile = new System.Windows.Forms.SaveFileDialog ();
		this.SuspendLayout ();
		// 
		// txt_content
		// 
		this.txt_content.Location = new System.Drawing.Point (12, 12);
		this.txt_content.Multiline = true;
		this.txt_content.Name = "txt_content";
		this.txt_content.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.txt_content.Size = new System.Drawing.Size (400, 300);
		this.txt_content.TabIndex = 0;
		// 
		// btn_secure
		// 
		this.btn_secure.Location = new System.Drawing.Point (311, 318);
		this.btn_secure.Name = "btn_secure";
		this.btn_secure.Size = new System.Drawing.Size (101, 23);
		this.btn_secure.TabIndex = 1;
		this.btn_secure.Text = "Secure File";
		this.btn_secure.UseVisualStyleBackColor = true;
		this.btn_secure.Click += new System.EventHandler (this.btn_secure_Click);
		// 
		// sfdFile
		// 
		this.sfdFile.Title = "Save the new file as";
		// 
		// FileEditorForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size (424, 350);
		this.Controls.Add (this.txt_content);
		this.Controls.Add (this.btn_secure);
		this.Name = "FileEditorForm";
		this.Text = "Create File";
		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler (this.FileEditorForm_FormClosed);
		this.ResumeLayout (false);
		this.PerformLayout ();
	}

	/// <summary>
	/// Takes the launcher's place: hides it now and closes it when this window closes.
	/// </summary>
	internal void ReplaceLauncher (MainForm launcher)
	{
		_launcher = launcher;
		_launcher.Hide ();
	}

	/// <summary>
	/// The path chosen to save the new file.
	/// </summary>
	internal string GetSavePath ()
	{
		return _savePath;
	}

	/// <summary>
	/// The new file, filled when Secure File is clicked.
	/// </summary>
	internal FileWrapper GetFile ()
	{
		return _file;
	}

	/// <summary>
	/// The editing branch of MainEncode_Load applies no free-version limits, so a copy that is
	/// not registered stops here.
	/// </summary>
	private void btn_secure_Click (object sender, EventArgs e)
	{
		if (!ApplicationSettings.Instance.IsRegistered)
		{
			var unregister = new NotRegisteredForm ();
			unregister.Show (this);
			return;
		}
		if (sfdFile.ShowDialog (this) == DialogResult.OK)
		{
			_savePath = sfdFile.FileName;
			_file = new FileWrapper ();
			_file.FileName = Path.GetFileName (_savePath);
			_file.Data = Encoding.UTF8.GetBytes (txt_content.Text);
			var encode = new MainForm (null);
			encode.Show (this);
		}
	}

	private void FileEditorForm_FormClosed (object sender, FormClosedEventArgs e)
	{
		if (_launcher != null)
		{
			_launcher.Close ();
		}
	}
}

/*
 * A small fixed dialog that shows a caption and one message with an OK button; each screen
 * subclass only passes its own caption and text to the constructor.
 */
using System.Windows.Forms;

/// <summary>
/// A window that shows one message under a caption, with an OK button that closes it; the
/// menu's screens are built on it.
/// </summary>
internal class InformationForm : Form
{
	private System.Windows.Forms.Label lbl_message;
	private System.Windows.Forms.Button btn_ok;

	internal InformationForm (string caption, string message)
	{
		// The label exists only once InitializeComponent has run, so the caption and message are
		// set after it.
		InitializeComponent ();
		Text = caption;
		lbl_message.Text = message;
	}

	private void InitializeComponent ()
	{
		this.lbl_message = new System.Windows.Forms.Label ();
		this.btn_ok = new System.Windows.Forms.Button ();
		this.SuspendLayout ();
		// 
		// lbl_message
		// 
		this.lbl_message.Location = new System.Drawing.Point (12, 12);
		this.lbl_message.Name = "lbl_message";
		this.lbl_message.Size = new System.Drawing.Size (296, 90);
		this.lbl_message.TabIndex = 0;
		// 
		// btn_ok
		// 
		this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btn_ok.Location = new System.Drawing.Point (233, 108);
		this.btn_ok.Name = "btn_ok";
		this.btn_ok.Size = new System.Drawing.Size (75, 23);
		this.btn_ok.TabIndex = 1;
		this.btn_ok.Text = "OK";
		this.btn_ok.UseVisualStyleBackColor = true;
		this.btn_ok.Click += new System.EventHandler (this.btn_ok_Click);
		// 
		// InformationForm
		// 
		this.AcceptButton = this.btn_ok;
		this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size (320, 140);
		this.Controls.Add (this.lbl_message);
		this.Controls.Add (this.btn_ok);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "InformationForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.ResumeLayout (false);
	}

	private void btn_ok_Click (object sender, System.EventArgs e)
	{
		// The button's DialogResult closes the window only when it was opened with ShowDialog;
		// windows opened with Show, as NotRegisteredForm is, need this Close.
		Close ();
	}
}

/*
 * Collects the settings for a protected file (title, expiry, password, machines allowed to view it
 * and a thumbprint mode), writes them into a FileWrapper and hands that to FileSaver.
 * MainEncode_Load picks one of three starting states and fills the controls from an owning
 * FileEditorForm, from PathHelper's start path, or from nothing. While the form is open,
 * twUsers_AfterCheck adds and removes MAC addresses on _file, and txt_confirmPassword_TextChanged
 * scores the password. btn_proceed_Click runs VerifyCreateInput and then copies the remaining
 * control values into _file before saving. MarkFileLoaded has effect only if it is called before
 * the form loads.
 */
using System;
using System.IO;
using System.Security;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Decoder.Base;
using Decoder.Base.Configuration;
using Decoder.Controls.SecureTextbox;
using Decoder.Controls.PasswordStrength;

/// <summary>
/// Form for creating or re-saving a protected file; _file, _projectFilePath and _isOpenedFile are
/// the state shared between its handlers.
/// </summary>
internal sealed class MainForm : Form
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.MenuStrip menu;
	private System.Windows.Forms.ToolTip tooltip;
	private System.Windows.Forms.ToolStripMenuItem helpMenu;
	private System.Windows.Forms.ToolStripMenuItem optionsMenu;
	private System.Windows.Forms.ToolStripMenuItem createFileMenuItem;
	private System.Windows.Forms.ToolStripMenuItem createLicenseMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
	private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
	private System.Windows.Forms.ToolStripMenuItem buyMenuItem;
	private System.Windows.Forms.ImageList imageList_1;
	private System.Windows.Forms.TabControl tabControl;
	private System.Windows.Forms.TabPage settingsTP;
	private System.Windows.Forms.PictureBox pictureBox8;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.PictureBox pictureBox7;
	private System.Windows.Forms.PictureBox pictureBox5;
	private System.Windows.Forms.PictureBox pictureBox4;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.GroupBox grb_users;
	private System.Windows.Forms.PictureBox pictureBox2;
	private System.Windows.Forms.Label lbl_users;
	private System.Windows.Forms.TreeView twUsers;
	private System.Windows.Forms.CheckBox chb_manageUsers;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.CheckBox checkBox1;
	private System.Windows.Forms.DateTimePicker dteDate;
	private System.Windows.Forms.TextBox txt_title;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label label_1;
	private System.Windows.Forms.TabPage authorizationTP;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.RadioButton rdo_off;
	private System.Windows.Forms.RadioButton rdo_on;
	private System.Windows.Forms.RadioButton rdo_anonymous;
	private System.Windows.Forms.RadioButton rdo_random;
	private System.Windows.Forms.Panel pnl_anonymous;
	private System.Windows.Forms.TextBox txt_thumbprint;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Button btn_saveAs;
	private System.Windows.Forms.Button btn_cancel;
	private System.Windows.Forms.Button btn_proceed;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.PictureBox pic_rdorandom;
	private System.Windows.Forms.PictureBox pictureBox3;
	private System.Windows.Forms.PictureBox pic_icon;
	private System.Windows.Forms.PictureBox pictureBox6;
	private System.Windows.Forms.ToolStripMenuItem registerMenuItem;
	private System.Windows.Forms.ToolStripMenuItem decodeScreenMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
	private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
	/// <summary>
	/// Named for confirmation, but InitializeComponent places this box at y 257 beside label7
	/// "Password". Its text is what gets saved and scored.
	/// </summary>
	private SecureTextBox txt_password;
	private PasswordStrengthControl passwordStrength1;
	/// <summary>
	/// Placed at y 313 beside label8 "Confirm Password". Its Text only takes part in the equality
	/// check in VerifyCreateInput.
	/// </summary>
	private SecureTextBox txt_confirmPassword;
	/// <summary>
	/// Save As dialog. Its SelectedPath stays empty unless Save As was confirmed, and
	/// btn_proceed_Click passes that value to SetFileAttributes.
	/// </summary>
	private Decoder.Controls.FolderBrowserDialogEx fbdFolder;

	/// <summary>
	/// Only tested against null in MainEncode_Load. When it is non-null, an edited file's password
	/// is copied into both password boxes.
	/// </summary>
	private readonly SecureString _stringSecretKey;
	/// <summary>
	/// Output path. Set by btn_saveAs_Click or btn_proceed_Click; VerifyCreateInput refuses an
	/// empty value once _isOpenedFile is set.
	/// </summary>
	private string _projectFilePath;
	/// <summary>
	/// Set only by MarkFileLoaded. It skips the start-path branch of MainEncode_Load and makes an
	/// output path mandatory in VerifyCreateInput.
	/// </summary>
	private bool _isOpenedFile;
	/// <summary>
	/// Starts as a new wrapper. When an owning FileEditorForm exists, MainEncode_Load replaces it
	/// with whatever that form's GetFile returns.
	/// </summary>
	private FileWrapper _file = new FileWrapper ();

	/// <summary>
	/// The key is stored before InitializeComponent runs. Every control must exist before the menu
	/// visibility, date floor and tooltips below are set.
	/// </summary>
	internal MainForm (SecureString secretKey)
	{
		_stringSecretKey = secretKey;
		InitializeComponent ();
		// Create License is shown only to registered installs, and Buy only to the free version,
		// so both can show or neither.
		createLicenseMenuItem.Visible = ApplicationSettings.Instance.IsRegistered;
		buyMenuItem.Visible = ApplicationSettings.Instance.IsFreeVersion;
		// Set after InitializeComponent, so no date earlier than the moment the form is built can
		// be picked, unless MainEncode_Load lowers it to an edited file's past expiry.
		dteDate.MinDate = DateTime.Now;
		// Each tooltip is attached to one of the small info icons beside a field, not to the field
		// itself.
		tooltip.SetToolTip (pictureBox4, "This is filename that will be seen once a file is created.");
		tooltip.SetToolTip (pictureBox5, "If you wish to expire the file within a date, check this and select a date." + Environment.NewLine + "*This requires Decoder to connect to the Internet once to confirm if the file has expired due to inaccurate computer clocks and/or time zone inaccuracies.");
		tooltip.SetToolTip (pictureBox7, "Enter a password for your encoded file.");
		tooltip.SetToolTip (pictureBox8, "Confirm the password you just entered above.");
		tooltip.SetToolTip (pictureBox2, "Users authorized to view the file.");
		tooltip.SetToolTip (pictureBox6, "Thumbprint authorized to view the file. If specified and no users are assigned, only the user with " + Environment.NewLine + "thumbprint specified may decode. All users (MAC addresses) property must be the only users authorized.");
		// These four tooltips take their text from StringDecoder and belong to the icons of the
		// four access radio buttons.
		tooltip.SetToolTip (pictureBox3, StringDecoder.DecodeString (1883091365));
		tooltip.SetToolTip (pic_rdorandom, StringDecoder.DecodeString (1883091340));
		tooltip.SetToolTip (pictureBox1, StringDecoder.DecodeString (1883091266));
		tooltip.SetToolTip (pic_icon, StringDecoder.DecodeString (1883090954));
	}

	/// <summary>
	/// components holds tooltip and imageList_1, both created with it in InitializeComponent.
	/// Controls in the Controls collection are released by base.Dispose.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose ();
		}

		base.Dispose (disposing);
	}

	/// <summary>
	/// Builds and lays out every control; the constructor and all handlers depend on the fields it
	/// assigns. Layout is suspended while properties are set and resumed at the end, so the form is
	/// arranged once.
	/// </summary>
	private void InitializeComponent ()
	{
		// Container that Dispose releases; only the tooltip and the image list are registered with
		// it.
		this.components = new System.ComponentModel.Container ();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(MainForm));
		this.txt_confirmPassword = new SecureTextBox ();
		this.txt_password = new SecureTextBox ();
		this.menu = new System.Windows.Forms.MenuStrip ();
		this.optionsMenu = new System.Windows.Forms.ToolStripMenuItem ();
		this.createFileMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.decodeScreenMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.registerMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator ();
		this.buyMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.createLicenseMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator ();
		this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.helpMenu = new System.Windows.Forms.ToolStripMenuItem ();
		this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
		this.tooltip = new System.Windows.Forms.ToolTip (this.components);
		this.imageList_1 = new System.Windows.Forms.ImageList (this.components);
		this.tabControl = new System.Windows.Forms.TabControl ();
		this.settingsTP = new System.Windows.Forms.TabPage ();
		this.passwordStrength1 = new PasswordStrengthControl ();
		this.pictureBox8 = new System.Windows.Forms.PictureBox ();
		this.label8 = new System.Windows.Forms.Label ();
		this.pictureBox7 = new System.Windows.Forms.PictureBox ();
		this.pictureBox5 = new System.Windows.Forms.PictureBox ();
		this.pictureBox4 = new System.Windows.Forms.PictureBox ();
		this.label7 = new System.Windows.Forms.Label ();
		this.grb_users = new System.Windows.Forms.GroupBox ();
		this.pictureBox2 = new System.Windows.Forms.PictureBox ();
		this.lbl_users = new System.Windows.Forms.Label ();
		this.twUsers = new System.Windows.Forms.TreeView ();
		this.chb_manageUsers = new System.Windows.Forms.CheckBox ();
		this.label6 = new System.Windows.Forms.Label ();
		this.checkBox1 = new System.Windows.Forms.CheckBox ();
		this.dteDate = new System.Windows.Forms.DateTimePicker ();
		this.txt_title = new System.Windows.Forms.TextBox ();
		this.label2 = new System.Windows.Forms.Label ();
		this.label_1 = new System.Windows.Forms.Label ();
		this.authorizationTP = new System.Windows.Forms.TabPage ();
		this.groupBox2 = new System.Windows.Forms.GroupBox ();
		this.pic_icon = new System.Windows.Forms.PictureBox ();
		this.pictureBox1 = new System.Windows.Forms.PictureBox ();
		this.pic_rdorandom = new System.Windows.Forms.PictureBox ();
		this.pictureBox3 = new System.Windows.Forms.PictureBox ();
		this.pnl_anonymous = new System.Windows.Forms.Panel ();
		this.pictureBox6 = new System.Windows.Forms.PictureBox ();
		this.txt_thumbprint = new System.Windows.Forms.TextBox ();
		this.label1 = new System.Windows.Forms.Label ();
		this.rdo_off = new System.Windows.Forms.RadioButton ();
		this.rdo_on = new System.Windows.Forms.RadioButton ();
		this.rdo_anonymous = new System.Windows.Forms.RadioButton ();
		this.rdo_random = new System.Windows.Forms.RadioButton ();
		this.btn_saveAs = new System.Windows.Forms.Button ();
		this.btn_cancel = new System.Windows.Forms.Button ();
		this.btn_proceed = new System.Windows.Forms.Button ();
		this.fbdFolder = new Decoder.Controls.FolderBrowserDialogEx ();
		// Each SuspendLayout and BeginInit here is paired with a ResumeLayout or EndInit at the
		// end of this method, in the same order.
		this.menu.SuspendLayout ();
		this.tabControl.SuspendLayout ();
		this.settingsTP.SuspendLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox8)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox7)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox5)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox4)).BeginInit ();
		this.grb_users.SuspendLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).BeginInit ();
		this.authorizationTP.SuspendLayout ();
		this.groupBox2.SuspendLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pic_icon)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pic_rdorandom)).BeginInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox3)).BeginInit ();
		this.pnl_anonymous.SuspendLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).BeginInit ();
		this.SuspendLayout ();
		// 
		// txt_confirmPassword
		// 
		this.txt_confirmPassword.Location = new System.Drawing.Point (113, 257);
		this.txt_confirmPassword.Name = "txt_confirmPassword";
		this.txt_confirmPassword.PasswordChar = '*';
		this.txt_confirmPassword.Size = new System.Drawing.Size (166, 20);
		this.txt_confirmPassword.TabIndex = 45;
		// Only this box recomputes the strength meter, so typing in txt_password alone leaves
		// passwordStrength1 unchanged.
		this.txt_confirmPassword.TextChanged += new System.EventHandler (this.txt_confirmPassword_TextChanged);
		// 
		// txt_password
		// 
		this.txt_password.Location = new System.Drawing.Point (113, 313);
		this.txt_password.Name = "txt_password";
		this.txt_password.PasswordChar = '*';
		this.txt_password.Size = new System.Drawing.Size (166, 20);
		this.txt_password.TabIndex = 47;
		// 
		// menu
		// 
		this.menu.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
        this.optionsMenu,
        this.helpMenu});
		this.menu.Location = new System.Drawing.Point (0, 0);
		this.menu.Name = "menu";
		this.menu.Size = new System.Drawing.Size (300, 24);
		this.menu.TabIndex = 10;
		this.menu.Text = "menuStrip1";
		// 
		// optionsMenu
		// 
		this.optionsMenu.DropDownItems.AddRange (new System.Windows.Forms.ToolStripItem[] {
        this.createFileMenuItem,
        this.decodeScreenMenuItem,
        this.registerMenuItem,
        this.toolStripSeparator1,
        this.buyMenuItem,
        this.createLicenseMenuItem,
        this.toolStripSeparator4,
        this.exitMenuItem});
		this.optionsMenu.Name = "optionsMenu";
		this.optionsMenu.Size = new System.Drawing.Size (56, 20);
		this.optionsMenu.Text = "Options";
		// 
		// createFileMenuItem
		// 
		this.createFileMenuItem.Name = "createFileMenuItem";
		this.createFileMenuItem.Size = new System.Drawing.Size (147, 22);
		this.createFileMenuItem.Text = "Create File";
		this.createFileMenuItem.Click += new System.EventHandler (this.createFileMenuItem_Click);
		// 
		// decodeScreenMenuItem
		// 
		this.decodeScreenMenuItem.Name = "decodeScreenMenuItem";
		this.decodeScreenMenuItem.Size = new System.Drawing.Size (147, 22);
		this.decodeScreenMenuItem.Text = "Decode Screen";
		this.decodeScreenMenuItem.Click += new System.EventHandler (this.decodeScreenMenuItem_Click);
		// 
		// registerMenuItem
		// 
		this.registerMenuItem.Name = "registerMenuItem";
		this.registerMenuItem.Size = new System.Drawing.Size (147, 22);
		this.registerMenuItem.Text = "Register Decoder";
		this.registerMenuItem.Click += new System.EventHandler (this.registerMenuItem_Click);
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size (144, 6);
		// 
		// buyMenuItem
		// 
		this.buyMenuItem.Name = "buyMenuItem";
		this.buyMenuItem.Size = new System.Drawing.Size (147, 22);
		this.buyMenuItem.Text = "Buy Decoder!";
		this.buyMenuItem.Click += new System.EventHandler (this.buyMenuItem_Click);
		// 
		// createLicenseMenuItem
		// 
		this.createLicenseMenuItem.Name = "createLicenseMenuItem";
		this.createLicenseMenuItem.Size = new System.Drawing.Size (147, 22);
		this.createLicenseMenuItem.Text = "Create License";
		this.createLicenseMenuItem.Click += new System.EventHandler (this.createLicenseMenuItem_Click);
		// 
		// toolStripSeparator4
		// 
		this.toolStripSeparator4.Name = "toolStripSeparator4";
		this.toolStripSeparator4.Size = new System.Drawing.Size (144, 6);
		// 
		// exitMenuItem
		// 
		this.exitMenuItem.Name = "exitMenuItem";
		this.exitMenuItem.Size = new System.Drawing.Size (147, 22);
		this.exitMenuItem.Text = "Exit Decoder";
		this.exitMenuItem.Click += new System.EventHandler (this.exitMenuItem_Click);
		// 
		// helpMenu
		// 
		this.helpMenu.DropDownItems.AddRange (new System.Windows.Forms.ToolStripItem[] {
        this.helpMenuItem,
        this.aboutMenuItem});
		this.helpMenu.Name = "helpMenu";
		this.helpMenu.Size = new System.Drawing.Size (40, 20);
		this.helpMenu.Text = "Help";
		// 
		// helpMenuItem
		// 
		this.helpMenuItem.Name = "helpMenuItem";
		this.helpMenuItem.Size = new System.Drawing.Size (126, 22);
		this.helpMenuItem.Text = "Decoder Help";
		this.helpMenuItem.Click += new System.EventHandler (this.helpMenuItem_Click);
		// 
		// aboutMenuItem
		// 
		this.aboutMenuItem.Name = "aboutMenuItem";
		this.aboutMenuItem.Size = new System.Drawing.Size (126, 22);
		this.aboutMenuItem.Text = "About";
		this.aboutMenuItem.Click += new System.EventHandler (this.aboutMenuItem_Click);
		// 
		// tooltip
		// 
		this.tooltip.AutoPopDelay = 10000;
		this.tooltip.InitialDelay = 500;
		this.tooltip.IsBalloon = true;
		this.tooltip.ReshowDelay = 100;
		this.tooltip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
		this.tooltip.ToolTipTitle = "Help";
		// 
		// imageList_1
		// 
		this.imageList_1.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject ("imageList_1.ImageStream")));
		this.imageList_1.TransparentColor = System.Drawing.Color.Transparent;
		this.imageList_1.Images.SetKeyName (0, "laptop.ico");
		this.imageList_1.Images.SetKeyName (1, "folder-small.png");
		// 
		// tabControl
		// 
		this.tabControl.Controls.Add (this.settingsTP);
		this.tabControl.Controls.Add (this.authorizationTP);
		this.tabControl.Location = new System.Drawing.Point (1, 27);
		this.tabControl.Name = "tabControl";
		this.tabControl.SelectedIndex = 0;
		this.tabControl.Size = new System.Drawing.Size (300, 365);
		this.tabControl.TabIndex = 11;
		// 
		// settingsTP
		// 
		this.settingsTP.Controls.Add (this.txt_password);
		this.settingsTP.Controls.Add (this.passwordStrength1);
		this.settingsTP.Controls.Add (this.txt_confirmPassword);
		this.settingsTP.Controls.Add (this.pictureBox8);
		this.settingsTP.Controls.Add (this.label8);
		this.settingsTP.Controls.Add (this.pictureBox7);
		this.settingsTP.Controls.Add (this.pictureBox5);
		this.settingsTP.Controls.Add (this.pictureBox4);
		this.settingsTP.Controls.Add (this.label7);
		this.settingsTP.Controls.Add (this.grb_users);
		this.settingsTP.Controls.Add (this.chb_manageUsers);
		this.settingsTP.Controls.Add (this.label6);
		this.settingsTP.Controls.Add (this.checkBox1);
		this.settingsTP.Controls.Add (this.dteDate);
		this.settingsTP.Controls.Add (this.txt_title);
		this.settingsTP.Controls.Add (this.label2);
		this.settingsTP.Controls.Add (this.label_1);
		this.settingsTP.Location = new System.Drawing.Point (4, 22);
		this.settingsTP.Name = "settingsTP";
		this.settingsTP.Padding = new System.Windows.Forms.Padding (3);
		this.settingsTP.Size = new System.Drawing.Size (292, 339);
		this.settingsTP.TabIndex = 0;
		this.settingsTP.Text = "Settings";
		this.settingsTP.UseVisualStyleBackColor = true;
		// 
		// passwordStrength1
		// 
		this.passwordStrength1.ControlStyle = Decoder.Controls.PasswordStrength.StrengthStyle.Gradient;
		this.passwordStrength1.Font = new System.Drawing.Font ("Calibri", 8.25F, System.Drawing.FontStyle.Bold);
		this.passwordStrength1.ForeGroundColor = System.Drawing.SystemColors.Control;
		this.passwordStrength1.Location = new System.Drawing.Point (112, 283);
		this.passwordStrength1.MaxStrength = 10;
		this.passwordStrength1.Name = "passwordStrength1";
		this.passwordStrength1.SegmentationGap = 0;
		this.passwordStrength1.Size = new System.Drawing.Size (168, 23);
		this.passwordStrength1.StrengthText = "Password Strength";
		this.passwordStrength1.TabIndex = 46;
		this.passwordStrength1.Text = "Password Strength";
		// 
		// pictureBox8
		// 
		this.pictureBox8.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox8.Image")));
		this.pictureBox8.Location = new System.Drawing.Point (7, 314);
		this.pictureBox8.Name = "pictureBox8";
		this.pictureBox8.Size = new System.Drawing.Size (18, 20);
		this.pictureBox8.TabIndex = 44;
		this.pictureBox8.TabStop = false;
		// 
		// label8
		// 
		this.label8.AutoSize = true;
		this.label8.Location = new System.Drawing.Point (24, 316);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size (90, 13);
		this.label8.TabIndex = 43;
		this.label8.Text = "Confirm Password";
		// 
		// pictureBox7
		// 
		this.pictureBox7.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox7.Image")));
		this.pictureBox7.Location = new System.Drawing.Point (6, 257);
		this.pictureBox7.Name = "pictureBox7";
		this.pictureBox7.Size = new System.Drawing.Size (18, 20);
		this.pictureBox7.TabIndex = 41;
		this.pictureBox7.TabStop = false;
		// 
		// pictureBox5
		// 
		this.pictureBox5.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox5.Image")));
		this.pictureBox5.Location = new System.Drawing.Point (5, 34);
		this.pictureBox5.Name = "pictureBox5";
		this.pictureBox5.Size = new System.Drawing.Size (18, 20);
		this.pictureBox5.TabIndex = 40;
		this.pictureBox5.TabStop = false;
		// 
		// pictureBox4
		// 
		this.pictureBox4.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox4.Image")));
		this.pictureBox4.Location = new System.Drawing.Point (5, 9);
		this.pictureBox4.Name = "pictureBox4";
		this.pictureBox4.Size = new System.Drawing.Size (18, 20);
		this.pictureBox4.TabIndex = 39;
		this.pictureBox4.TabStop = false;
		// 
		// label7
		// 
		this.label7.AutoSize = true;
		this.label7.Location = new System.Drawing.Point (23, 259);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size (53, 13);
		this.label7.TabIndex = 38;
		this.label7.Text = "Password";
		// 
		// grb_users
		// 
		this.grb_users.Controls.Add (this.pictureBox2);
		this.grb_users.Controls.Add (this.lbl_users);
		this.grb_users.Controls.Add (this.twUsers);
		// The group box spans y 107 to 252 of the Settings page and holds the machine tree filled
		// by LoadUsers.
		this.grb_users.Location = new System.Drawing.Point (12, 107);
		this.grb_users.Name = "grb_users";
		this.grb_users.Size = new System.Drawing.Size (276, 145);
		this.grb_users.TabIndex = 37;
		this.grb_users.TabStop = false;
		this.grb_users.Text = "Show To...";
		// 
		// pictureBox2
		// 
		this.pictureBox2.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox2.Image")));
		this.pictureBox2.Location = new System.Drawing.Point (8, 19);
		this.pictureBox2.Name = "pictureBox2";
		this.pictureBox2.Size = new System.Drawing.Size (18, 20);
		this.pictureBox2.TabIndex = 21;
		this.pictureBox2.TabStop = false;
		// 
		// lbl_users
		// 
		this.lbl_users.Location = new System.Drawing.Point (26, 19);
		this.lbl_users.Name = "lbl_users";
		this.lbl_users.Size = new System.Drawing.Size (67, 42);
		this.lbl_users.TabIndex = 1;
		this.lbl_users.Text = "Thumbprint ID:";
		// 
		// twUsers
		// 
		this.twUsers.CheckBoxes = true;
		this.twUsers.ImageIndex = 0;
		this.twUsers.ImageList = this.imageList_1;
		this.twUsers.Location = new System.Drawing.Point (102, 19);
		this.twUsers.Name = "twUsers";
		this.twUsers.SelectedImageIndex = 0;
		this.twUsers.Size = new System.Drawing.Size (166, 120);
		this.twUsers.TabIndex = 6;
		this.twUsers.AfterCheck += new System.Windows.Forms.TreeViewEventHandler (this.twUsers_AfterCheck);
		// 
		// chb_manageUsers
		// 
		this.chb_manageUsers.AutoSize = true;
		this.chb_manageUsers.Location = new System.Drawing.Point (113, 89);
		this.chb_manageUsers.Name = "chb_manageUsers";
		this.chb_manageUsers.Size = new System.Drawing.Size (155, 17);
		this.chb_manageUsers.TabIndex = 5;
		this.chb_manageUsers.Text = "This User Can Manage Users";
		this.chb_manageUsers.UseVisualStyleBackColor = true;
		this.chb_manageUsers.Visible = false;
		// 
		// label6
		// 
		this.label6.AutoSize = true;
		this.label6.Location = new System.Drawing.Point (13, 190);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size (53, 13);
		this.label6.TabIndex = 34;
		this.label6.Text = "Password";
		// 
		// checkBox1
		// 
		this.checkBox1.AutoSize = true;
		this.checkBox1.Location = new System.Drawing.Point (114, 40);
		this.checkBox1.Name = "checkBox1";
		this.checkBox1.Size = new System.Drawing.Size (132, 17);
		this.checkBox1.TabIndex = 2;
		this.checkBox1.Text = "Don\'t Expire This File";
		this.checkBox1.UseVisualStyleBackColor = true;
		this.checkBox1.CheckedChanged += new System.EventHandler (this.checkBox1_CheckedChanged);
		// 
		// dteDate
		// 
		this.dteDate.Location = new System.Drawing.Point (113, 61);
		this.dteDate.Name = "dteDate";
		this.dteDate.Size = new System.Drawing.Size (166, 20);
		this.dteDate.TabIndex = 3;
		// 
		// txt_title
		// 
		this.txt_title.Enabled = false;
		this.txt_title.Location = new System.Drawing.Point (113, 9);
		this.txt_title.Name = "txt_title";
		this.txt_title.Size = new System.Drawing.Size (166, 20);
		this.txt_title.TabIndex = 1;
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point (23, 37);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size (74, 13);
		this.label2.TabIndex = 31;
		this.label2.Text = "Expiration Date";
		// 
		// label_1
		// 
		this.label_1.AutoSize = true;
		this.label_1.Location = new System.Drawing.Point (23, 12);
		this.label_1.Name = "label_1";
		this.label_1.Size = new System.Drawing.Size (49, 13);
		this.label_1.TabIndex = 29;
		this.label_1.Text = "File Title";
		// 
		// authorizationTP
		// 
		this.authorizationTP.Controls.Add (this.groupBox2);
		this.authorizationTP.Location = new System.Drawing.Point (4, 22);
		this.authorizationTP.Name = "authorizationTP";
		this.authorizationTP.Padding = new System.Windows.Forms.Padding (3);
		this.authorizationTP.Size = new System.Drawing.Size (292, 339);
		this.authorizationTP.TabIndex = 1;
		this.authorizationTP.Text = "Authorization";
		this.authorizationTP.UseVisualStyleBackColor = true;
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add (this.pic_icon);
		this.groupBox2.Controls.Add (this.pictureBox1);
		this.groupBox2.Controls.Add (this.pic_rdorandom);
		this.groupBox2.Controls.Add (this.pictureBox3);
		this.groupBox2.Controls.Add (this.pnl_anonymous);
		this.groupBox2.Controls.Add (this.rdo_off);
		this.groupBox2.Controls.Add (this.rdo_on);
		this.groupBox2.Controls.Add (this.rdo_anonymous);
		this.groupBox2.Controls.Add (this.rdo_random);
		this.groupBox2.Location = new System.Drawing.Point (0, 4);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size (289, 136);
		this.groupBox2.TabIndex = 7;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Manage Decoder Access";
		// 
		// pic_icon
		// 
		this.pic_icon.Image = ((System.Drawing.Image) (resources.GetObject ("pic_icon.Image")));
		this.pic_icon.Location = new System.Drawing.Point (7, 77);
		this.pic_icon.Name = "pic_icon";
		this.pic_icon.Size = new System.Drawing.Size (18, 20);
		this.pic_icon.TabIndex = 25;
		this.pic_icon.TabStop = false;
		// 
		// pictureBox1
		// 
		this.pictureBox1.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox1.Image")));
		this.pictureBox1.Location = new System.Drawing.Point (7, 56);
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.Size = new System.Drawing.Size (18, 20);
		this.pictureBox1.TabIndex = 24;
		this.pictureBox1.TabStop = false;
		// 
		// pic_rdorandom
		// 
		this.pic_rdorandom.Image = ((System.Drawing.Image) (resources.GetObject ("pic_rdorandom.Image")));
		this.pic_rdorandom.Location = new System.Drawing.Point (7, 35);
		this.pic_rdorandom.Name = "pic_rdorandom";
		this.pic_rdorandom.Size = new System.Drawing.Size (18, 20);
		this.pic_rdorandom.TabIndex = 23;
		this.pic_rdorandom.TabStop = false;
		// 
		// pictureBox3
		// 
		this.pictureBox3.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox3.Image")));
		this.pictureBox3.Location = new System.Drawing.Point (7, 15);
		this.pictureBox3.Name = "pictureBox3";
		this.pictureBox3.Size = new System.Drawing.Size (18, 20);
		this.pictureBox3.TabIndex = 22;
		this.pictureBox3.TabStop = false;
		// 
		// pnl_anonymous
		// 
		this.pnl_anonymous.Controls.Add (this.pictureBox6);
		this.pnl_anonymous.Controls.Add (this.txt_thumbprint);
		this.pnl_anonymous.Controls.Add (this.label1);
		this.pnl_anonymous.Location = new System.Drawing.Point (7, 101);
		this.pnl_anonymous.Name = "pnl_anonymous";
		this.pnl_anonymous.Size = new System.Drawing.Size (276, 31);
		this.pnl_anonymous.TabIndex = 8;
		this.pnl_anonymous.Visible = false;
		// 
		// pictureBox6
		// 
		this.pictureBox6.Image = ((System.Drawing.Image) (resources.GetObject ("pictureBox6.Image")));
		this.pictureBox6.Location = new System.Drawing.Point (0, 1);
		this.pictureBox6.Name = "pictureBox6";
		this.pictureBox6.Size = new System.Drawing.Size (18, 20);
		this.pictureBox6.TabIndex = 22;
		this.pictureBox6.TabStop = false;
		// 
		// txt_thumbprint
		// 
		this.txt_thumbprint.Location = new System.Drawing.Point (115, 4);
		this.txt_thumbprint.Name = "txt_thumbprint";
		this.txt_thumbprint.Size = new System.Drawing.Size (158, 20);
		this.txt_thumbprint.TabIndex = 13;
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point (22, 4);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size (74, 13);
		this.label1.TabIndex = 5;
		this.label1.Text = "Thumbprint ID";
		// 
		// rdo_off
		// 
		this.rdo_off.AutoSize = true;
		this.rdo_off.Location = new System.Drawing.Point (33, 57);
		this.rdo_off.Name = "rdo_off";
		this.rdo_off.Size = new System.Drawing.Size (159, 17);
		this.rdo_off.TabIndex = 11;
		this.rdo_off.Text = "Allow All To Decode This File";
		this.rdo_off.UseVisualStyleBackColor = true;
		this.rdo_off.CheckedChanged += new System.EventHandler (this.rdo_off_CheckedChanged);
		// 
		// rdo_on
		// 
		this.rdo_on.AutoSize = true;
		// Checked by default, so a new file with no other choice gets an empty ThumbprintID and
		// AnonymousThumbprint false.
		this.rdo_on.Checked = true;
		this.rdo_on.Location = new System.Drawing.Point (33, 16);
		this.rdo_on.Name = "rdo_on";
		this.rdo_on.Size = new System.Drawing.Size (51, 17);
		this.rdo_on.TabIndex = 9;
		this.rdo_on.TabStop = true;
		this.rdo_on.Text = "Type 1";
		this.rdo_on.UseVisualStyleBackColor = true;
		this.rdo_on.CheckedChanged += new System.EventHandler (this.radbtn_on_CheckedChanged);
		// 
		// rdo_anonymous
		// 
		this.rdo_anonymous.AutoSize = true;
		this.rdo_anonymous.Location = new System.Drawing.Point (33, 78);
		this.rdo_anonymous.Name = "rdo_anonymous";
		this.rdo_anonymous.Size = new System.Drawing.Size (115, 17);
		this.rdo_anonymous.TabIndex = 12;
		this.rdo_anonymous.Text = "Type 1 + Thumbprint";
		this.rdo_anonymous.UseVisualStyleBackColor = true;
		this.rdo_anonymous.CheckedChanged += new System.EventHandler (this.rdo_anonymous_CheckedChanged);
		// 
		// rdo_random
		// 
		this.rdo_random.AutoSize = true;
		this.rdo_random.Location = new System.Drawing.Point (33, 36);
		this.rdo_random.Name = "rdo_random";
		this.rdo_random.Size = new System.Drawing.Size (118, 17);
		this.rdo_random.TabIndex = 10;
		this.rdo_random.Text = "Thumbprint Anonymous";
		this.rdo_random.UseVisualStyleBackColor = true;
		this.rdo_random.CheckedChanged += new System.EventHandler (this.rdo_random_CheckedChanged);
		// 
		// btn_saveAs
		// 
		this.btn_saveAs.Image = ((System.Drawing.Image) (resources.GetObject ("btn_saveAs.Image")));
		this.btn_saveAs.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.btn_saveAs.Location = new System.Drawing.Point (1, 393);
		this.btn_saveAs.Name = "btn_saveAs";
		this.btn_saveAs.Size = new System.Drawing.Size (97, 23);
		this.btn_saveAs.TabIndex = 39;
		this.btn_saveAs.Text = "Save As...";
		this.btn_saveAs.UseVisualStyleBackColor = true;
		this.btn_saveAs.Visible = false;
		this.btn_saveAs.Click += new System.EventHandler (this.btn_saveAs_Click);
		// 
		// btn_cancel
		// 
		this.btn_cancel.Image = ((System.Drawing.Image) (resources.GetObject ("btn_cancel.Image")));
		this.btn_cancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.btn_cancel.Location = new System.Drawing.Point (206, 393);
		this.btn_cancel.Name = "btn_cancel";
		this.btn_cancel.Size = new System.Drawing.Size (93, 23);
		this.btn_cancel.TabIndex = 38;
		this.btn_cancel.Text = "Cancel";
		this.btn_cancel.UseVisualStyleBackColor = true;
		this.btn_cancel.Click += new System.EventHandler (this.btn_cancel_Click);
		// 
		// btn_proceed
		// 
		this.btn_proceed.Image = ((System.Drawing.Image) (resources.GetObject ("btn_proceed.Image")));
		this.btn_proceed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.btn_proceed.Location = new System.Drawing.Point (102, 393);
		this.btn_proceed.Name = "btn_proceed";
		this.btn_proceed.Size = new System.Drawing.Size (101, 23);
		this.btn_proceed.TabIndex = 37;
		this.btn_proceed.Text = "Secure File";
		this.btn_proceed.UseVisualStyleBackColor = true;
		this.btn_proceed.Click += new System.EventHandler (this.btn_proceed_Click);
		// 
		// fbdFolder
		// 
		this.fbdFolder.Description = "Select which directory you want to decode:";
		this.fbdFolder.DontIncludeNetworkFoldersBelowDomainLevel = false;
		this.fbdFolder.NewStyle = true;
		this.fbdFolder.RootFolder = System.Environment.SpecialFolder.Desktop;
		this.fbdFolder.SelectedPath = "";
		this.fbdFolder.ShowBothFilesAndFolders = true;
		this.fbdFolder.ShowEditBox = true;
		this.fbdFolder.ShowFullPathInEditBox = true;
		this.fbdFolder.ShowNewFolderButton = false;
		// 
		// MainEncode
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size (300, 418);
		this.Controls.Add (this.btn_saveAs);
		this.Controls.Add (this.btn_cancel);
		this.Controls.Add (this.btn_proceed);
		this.Controls.Add (this.tabControl);
		this.Controls.Add (this.menu);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.Icon = ((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
		this.MainMenuStrip = this.menu;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "MainEncode";
		this.Text = "Decoder - Create Protected File";
		// All value-dependent setup happens in MainEncode_Load, after the owner is known, not in
		// the constructor.
		this.Load += new System.EventHandler (this.MainEncode_Load);
		// ResumeLayout(false) skips an immediate layout pass; the PerformLayout calls then apply
		// one explicitly.
		this.menu.ResumeLayout (false);
		this.menu.PerformLayout ();
		this.tabControl.ResumeLayout (false);
		this.settingsTP.ResumeLayout (false);
		this.settingsTP.PerformLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox8)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox7)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox5)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox4)).EndInit ();
		this.grb_users.ResumeLayout (false);
		((System.ComponentModel.ISupportInitialize) (this.pictureBox2)).EndInit ();
		this.authorizationTP.ResumeLayout (false);
		this.groupBox2.ResumeLayout (false);
		this.groupBox2.PerformLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pic_icon)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pic_rdorandom)).EndInit ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox3)).EndInit ();
		this.pnl_anonymous.ResumeLayout (false);
		this.pnl_anonymous.PerformLayout ();
		((System.ComponentModel.ISupportInitialize) (this.pictureBox6)).EndInit ();
		this.ResumeLayout (false);
		this.PerformLayout ();
	}

	/// <summary>
	/// Builds one group node per key from MacDirectory.GetGroups, with one child per MacEntry. A
	/// child's text comes from GetMachineName and its Name from GetAddress; that Name is what
	/// twUsers_AfterCheck adds to or removes from _file. When MachineInfo.GetMacAddress is empty,
	/// the tree is disabled and left empty.
	/// </summary>
	private void LoadUsers ()
	{
		// Runs before any node is created, so with no local MAC address the tree stays empty and
		// no fallback node is added.
		if (string.IsNullOrEmpty (MachineInfo.GetMacAddress ()))
		{
			twUsers.Enabled = false;
			return;
		}
		foreach (string key in MacDirectory.GetGroups ())
		{
			// Group nodes keep an empty Name. twUsers_AfterCheck uses that empty Name to tell a
			// group from a machine.
			var nodeGroup = new TreeNode (key);
			nodeGroup.ImageIndex = 1;
			nodeGroup.SelectedImageIndex = 1;

			foreach (MacEntry entry in MacDirectory.GetEntries (key))
			{
				var machineNode = new TreeNode (entry.GetMachineName ());
				machineNode.Name = entry.GetAddress ();
				machineNode.ImageIndex = 0;
				// The pre-check reads the final _file, which is why MainEncode_Load calls
				// LoadUsers last.
				if (_file.ContainsMac (machineNode.Name))
				{
					machineNode.Checked = true;
				}
				nodeGroup.Nodes.Add (machineNode);
			}
			twUsers.Nodes.Add (nodeGroup);

		}
		// When no node at any level has MachineInfo.GetMacAddress as its Name, a top-level node
		// labelled with Environment.MachineName is added so the current machine can still be picked.
		if (!IsMachineNameInTreeView (twUsers.Nodes))
		{
			// The fallback node has the local MAC address as its Name. Checking it therefore adds
			// that address like any other machine node.
			var machineNode = new TreeNode (Environment.MachineName);
			machineNode.Name = MachineInfo.GetMacAddress ();
			machineNode.ImageIndex = 0;
			twUsers.Nodes.Add (machineNode);
		}
	}

	// Returns whether or not this version of the computer's name exist already.
	private bool IsMachineNameInTreeView (TreeNodeCollection nodes)
	{
		foreach (TreeNode node in nodes)
		{
			// Compares each node's Name (an address), not its text, and recurses depth-first into
			// children. A match at any depth returns true at once.
			if (node.Name.Equals (MachineInfo.GetMacAddress ()))
			{
				return true;
			}
			if (IsMachineNameInTreeView (node.Nodes))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// There are three starting states. Editing uses the file from an owning FileEditorForm.
	/// Creating uses the PathHelper.GetStartPath value when it is non-empty and MarkFileLoaded was
	/// not called. Otherwise the form starts blank with Save As shown. Only the last two apply the
	/// free-version limits.
	/// </summary>
	private void MainEncode_Load (object sender, EventArgs e)
	{
		// Null when the form has no owner or its owner is some other form type, and then one of
		// the two create branches runs.
		var decodeForm = Owner as FileEditorForm;
		if (decodeForm != null)
		{
			_file = decodeForm.GetFile ();
			txt_title.Enabled = true;
			txt_title.Text = decodeForm.GetFile ().FileName;
			// Restores the radio buttons from the file's thumbprint fields before the expiry
			// controls are set.
			CheckThumbprintRadiobuttons (decodeForm);
			if (_stringSecretKey != null)
			{
				// Both boxes get the same SecureText, so the confirmation check passes until the
				// user edits one of them.
				txt_password.SecureText = txt_confirmPassword.SecureText = decodeForm.GetFile ().SecurePassword;
			}
			if (decodeForm.GetFile ().ExpireFile == null)
			{ // never expire this file
				// checkBox1 starts unchecked, so checking it here also raises
				// checkBox1_CheckedChanged, which sets the same visibility.
				checkBox1.Checked = true;
				dteDate.Visible = false;
				chb_manageUsers.Visible = false;
			}
			else
			{
				// An expiry already past lies below the constructor's MinDate, so the floor is
				// lowered to it for the picker to take it.
				if (decodeForm.GetFile ().ExpireFile.Value < dteDate.MinDate)
				{
					dteDate.MinDate = decodeForm.GetFile ().ExpireFile.Value;
				}
				// Setting Value only after MinDate may have been lowered avoids assigning a date
				// below the picker's floor.
				dteDate.Value = decodeForm.GetFile ().ExpireFile.Value;
				dteDate.Visible = true;
				chb_manageUsers.Visible = true;
				chb_manageUsers.Checked = decodeForm.GetFile ().UseInternetTimeOnly;
				// checkBox1 is already unchecked, so this raises no CheckedChanged. The two
				// visibility lines above do the showing instead.
				checkBox1.Checked = false;
			}
		}
		else if (!string.IsNullOrEmpty (PathHelper.GetStartPath ()) && !_isOpenedFile)
		{
			// Title and folder flag both come from the start path. Save As stays hidden in this
			// branch, so the path cannot be changed.
			txt_title.Text = PathHelper.GetTitle (PathHelper.GetStartPath ());
			SetFileAttributes (PathHelper.GetStartPath ());
			// Defaults to no expiry, but CheckOptionsToBeUsed unchecks it again for the free
			// version.
			checkBox1.Checked = true;
			CheckOptionsToBeUsed ();
		}
		else
		{
			// The only branch that offers Save As, so here the output path normally comes from the
			// dialog.
			btn_saveAs.Visible = true;
			checkBox1.Checked = true;
			CheckOptionsToBeUsed ();
		}
		// Called last in every branch, so the tree's check marks reflect whichever _file the
		// branch left in place.
		LoadUsers ();
	}

	/// <summary>
	/// Maps the saved thumbprint fields back onto the radio buttons, reversing the mapping in
	/// btn_proceed_Click. The application's own ThumbprintID selects rdo_off. Any other non-empty
	/// ID selects rdo_anonymous and fills the box. An empty ID selects rdo_random or rdo_on,
	/// depending on AnonymousThumbprint.
	/// </summary>
	private void CheckThumbprintRadiobuttons (FileEditorForm decodeForm)
	{
		if (!string.IsNullOrEmpty (decodeForm.GetFile ().ThumbprintID))
		{
			if (decodeForm.GetFile ().ThumbprintID.Equals (ApplicationSettings.Instance.ThumbprintID))
			{
				rdo_off.Checked = true;
			}
			else
			{
				// Checking this button raises rdo_anonymous_CheckedChanged, which shows the panel
				// holding txt_thumbprint.
				rdo_anonymous.Checked = true;
				txt_thumbprint.Text = decodeForm.GetFile ().ThumbprintID;
			}
		}
		else   // using the anonymous encoding, verify if the user checked
		{
			if (decodeForm.GetFile ().AnonymousThumbprint)
			{
				rdo_random.Checked = true;
			}
			else
			{
				rdo_on.Checked = true;
			}
		}
	}

	/// <summary>
	/// Only acts in the free version. Expiry is then forced on at the current time plus two days,
	/// which is above the constructor's MinDate. The machine list and access modes are locked, so
	/// rdo_on stays selected.
	/// </summary>
	private void CheckOptionsToBeUsed ()
	{
		if (ApplicationSettings.Instance.IsFreeVersion)
		{
			dteDate.Value = DateTime.Now.AddDays (2);
			dteDate.Enabled = false;
			// Unchecking raises checkBox1_CheckedChanged, which shows the date picker even though
			// it is disabled.
			checkBox1.Checked = false;
			checkBox1.Enabled = false;
			chb_manageUsers.Enabled = false;
			chb_manageUsers.Checked = false;
			twUsers.Enabled = false;
			groupBox2.Enabled = false;
		}
	}

	private void btn_cancel_Click (object sender, EventArgs e)
	{
		// Ends the whole application, not just this form.
		Application.Exit ();
	}

	private void checkBox1_CheckedChanged (object sender, EventArgs e)
	{

		// The date picker and chb_manageUsers are shown only when an expiry applies.
		if (checkBox1.Checked)
		{
			dteDate.Visible = false;
			chb_manageUsers.Visible = false;
		}
		else
		{
			dteDate.Visible = true;
			chb_manageUsers.Visible = true;
		}
	}

	private void btn_proceed_Click (object sender, EventArgs e)
	{
		// Validation runs before any field of _file is touched, so a refused input leaves _file as
		// it was.
		if (!VerifyCreateInput ())
		{
			return;
		}
		// With an owner, the path always comes from its GetSavePath value. Without one, a path
		// chosen through Save As is kept, and the PathHelper fallback only fills an empty path.
		var decodeForm = Owner as FileEditorForm;
		if (decodeForm != null)
		{
			// With an owner, this overwrites any path chosen earlier through Save As.
			_projectFilePath = PathHelper.GetFullPath (decodeForm.GetSavePath ());
		}
		if (string.IsNullOrEmpty (_projectFilePath))
		{
			_projectFilePath = PathHelper.GetFullPath (PathHelper.GetStartPath ());
		}
		// Uses the dialog's path, which is empty unless Save As was confirmed. An empty path
		// leaves HasFolderStructure as MainEncode_Load set it.
		SetFileAttributes (fbdFolder.SelectedPath);

		_file.FileName = txt_title.Text;                 // filename
		// Saved from the box placed beside the "Password" label.
		_file.SecurePassword = txt_confirmPassword.SecureText;            // password
		_file.UseInternetTimeOnly = chb_manageUsers.Checked;
		if (checkBox1.Checked)
		{                  // never expire this file
			_file.ExpireFile = null;
		}
		else
		{
			_file.ExpireFile = dteDate.Value;
		}
		// rdo_random gives empty ID and AnonymousThumbprint true. rdo_off gives the application's
		// own ID. rdo_anonymous gives the typed text. rdo_on, the remaining case, gives empty ID
		// and false.
		if (rdo_random.Checked)
		{
			_file.ThumbprintID = string.Empty;
			_file.AnonymousThumbprint = true;
		}
		else if (rdo_off.Checked)
		{
			_file.ThumbprintID = ApplicationSettings.Instance.ThumbprintID;
			_file.AnonymousThumbprint = false;
		}
		else if (rdo_anonymous.Checked)
		{
			_file.ThumbprintID = txt_thumbprint.Text;
			_file.AnonymousThumbprint = false;
		}
		else
		{
			_file.ThumbprintID = string.Empty;
			_file.AnonymousThumbprint = false;
		}

		// The specification sentences each start with a space, so they join directly after the
		// question.
		var message = "Are you sure you want to encode this file?" + GetFileSpecificationString () + " Depending on the file "
					  + "size, the operation may take a few minutes, or longer. Once you encode the file you cannot decode it without your password that you just entered.";

		// Button2 (No) is the default, so pressing Enter declines and nothing is saved.
		if (MessageBox.Show (message, "Create Protected File", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
		{
			try
			{
				// With an owner the wrapper goes to FileSaver.Save; without one,
				// FileSaver.ReadAndSave is given the path instead.
				if (decodeForm != null)
				{
					FileSaver.Save (_projectFilePath, _file);
				}
				else
				{
					FileSaver.ReadAndSave (_projectFilePath, _file);
				}
			}
			catch (DecodingException e1)
			{
				// On either caught exception the form stays open with its values, so the user can
				// retry. Other exception types are not caught here.
				MessageBox.Show (e1.Message, "Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			catch (IOException)
			{
				MessageBox.Show ("In order to create a file, Decoder must know where it can retrieve data from to include in your secured file." + Environment.NewLine + "Please check the area where you want to encode a file and try again to create a file.",
					"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Reached only after a successful save, and it ends the application.
			Application.Exit ();
		}
	}

	/// <summary>
	/// This only ever sets HasFolderStructure to true; an empty path, a missing one or a file path
	/// leaves it as it was.
	/// </summary>
	private void SetFileAttributes (string path)
	{
		if (File.Exists (path) || Directory.Exists (path))
		{
			var attributes = System.IO.File.GetAttributes (path);
			// A bitwise test of the Directory flag. For a file, both sides differ and
			// HasFolderStructure is left alone.
			if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
			{
				_file.HasFolderStructure = true;
			}
		}
	}

	/// <summary>
	/// Checks run in a fixed order. The first failure shows its own message and returns false, so
	/// at most one message appears per click.
	/// </summary>
	private bool VerifyCreateInput ()
	{
		if (string.IsNullOrEmpty (txt_title.Text))
		{
			MessageBox.Show ("In order to create a file, Decoder must know where it can retrieve data from to include in your secured file" + Environment.NewLine + "Please enter the path to the file using the text field or simply browse the folder and select the file and try agian to create a file.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		// Any title containing the string from StringDecoder is refused, wherever it occurs in the
		// title.
		if (txt_title.Text.Contains (StringDecoder.DecodeString (1883087305)))
		{
			MessageBox.Show ("The folder 'Decoder2010_Backup' is the only restricted folder. Feel free to navigate to a different folder.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		if (string.IsNullOrEmpty (txt_confirmPassword.Text))
		{
			MessageBox.Show ("In order to create a protected file, please enter the password for this file.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		// Compares the plain Text of both secure boxes, so case and every character must match.
		if (!txt_confirmPassword.Text.Equals (txt_password.Text))
		{
			MessageBox.Show ("The passwords don’t match. Please enter the password again.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		// Reads the score last set by txt_confirmPassword_TextChanged. "abcdefgh" scores 4 and is
		// refused, "Abcdefgh" scores 6 and passes, and the four-character "Ab1!" scores 8 and
		// passes.
		if (passwordStrength1.Strength < 6)
		{
			MessageBox.Show ("This password is too weak. Please enter a password that is at least 8 characters long and has 2 or more of the following: uppercase, lowercase, numerical digit, or special character. It is highly recommended you make the password secure.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		// An output path is demanded only after MarkFileLoaded; otherwise btn_proceed_Click can
		// fall back to the start path.
		if (_isOpenedFile && string.IsNullOrEmpty (_projectFilePath))
		{
			MessageBox.Show ("In order to save a file, Decoder must know where to place the new file." + Environment.NewLine + "Please select a path and then enter the filename and try again to save the file.",
				"Decoder", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds the extra sentences for the confirmation prompt from the controls and from _file.
	/// With no expiry, no listed machines and rdo_random selected, only the thumbprint sentence is
	/// returned.
	/// </summary>
	private string GetFileSpecificationString ()
	{
		string specification = string.Empty;
		if (!checkBox1.Checked)
		{
			// Only the date part of dteDate.Value is shown, in the short date format of the
			// current culture.
			specification = " This file expires on " + dteDate.Value.ToShortDateString () + " at 12:00 AM.";
		}
		if (chb_manageUsers.Checked)
		{
			specification += " User will not be able to manage users.";
		}
		// The restriction note appears only when machines are listed and the value from
		// MachineInfo.GetMacAddress is not among them.
		if (_file.ShowToMacs.Length > 0 && !_file.ContainsMac (MachineInfo.GetMacAddress ()))
		{
			specification += " Only selected users will be able to view this file.";
		}
		// Reads _file, which btn_proceed_Click has just filled from the radio buttons, so the text
		// matches the chosen mode.
		if (!string.IsNullOrEmpty (_file.ThumbprintID))
		{
			if (_file.ThumbprintID.Equals (ApplicationSettings.Instance.ThumbprintID))
			{
				specification += " User with same thumbprint id will be able to decode this file.";
			}
			else
			{
				specification += " User with Thumbprint Id specified will only be able to decode.";
			}
		}
		if (_file.AnonymousThumbprint)
		{
			specification += " User will use a thumbprint id created and obfuscated by Decoder.";
		}
		return specification;
	}

	/// <summary>
	/// fbdFolder accepts files as well as folders. The title becomes the last path segment, and the
	/// output path goes through PathHelper.GetFullPath.
	/// </summary>
	private void btn_saveAs_Click (object sender, EventArgs e)
	{
		// Cancelling the dialog leaves both the title and the path as they were.
		DialogResult dialogResult = fbdFolder.ShowDialog ();
		if (dialogResult == DialogResult.OK)
		{
			// For a folder such as C:\Data\Reports the title becomes "Reports". A path ending in a
			// separator would give an empty title, which VerifyCreateInput refuses.
			txt_title.Text = Path.GetFileName (fbdFolder.SelectedPath);
			_projectFilePath = PathHelper.GetFullPath (fbdFolder.SelectedPath);
		}
	}

	private void aboutMenuItem_Click (object sender, EventArgs e)
	{
		// Shown modeless with this form as owner, so the editor stays usable.
		var aboutBox = new AboutForm ();
		aboutBox.Show (this);
	}

	/// <summary>
	/// Must run before the form loads to skip the start-path branch. It also makes
	/// VerifyCreateInput require an output path.
	/// </summary>
	public void MarkFileLoaded ()
	{
		_isOpenedFile = true;
	}

	private void helpMenuItem_Click (object sender, EventArgs e)
	{
		// The help file location comes from StringDecoder.
		Help.ShowHelp (this, StringDecoder.DecodeString (1883081217));
	}

	private void exitMenuItem_Click (object sender, EventArgs e)
	{
		Application.Exit ();
	}

	private void decodeScreenMenuItem_Click (object sender, EventArgs e)
	{
		// Registered installs get ActivateForm, all others get NotRegisteredForm. Both open
		// modeless with this form as owner.
		if (ApplicationSettings.Instance.IsRegistered)
		{
			var activate = new ActivateForm ();
			activate.Show (this);
		}
		else
		{
			var unregister = new NotRegisteredForm ();
			unregister.Show (this);
		}
	}

	/// <summary>
	/// Group nodes have an empty Name, so checking one expands it and checks each child. Each
	/// child's own AfterCheck then calls AddMac. Unchecking a group changes nothing, so its
	/// children stay checked and their MACs stay in _file. Only a named node calls RemoveMac.
	/// </summary>
	private void twUsers_AfterCheck (object sender, TreeViewEventArgs e)
	{
		if (e.Node.Checked)
		{
			if (string.IsNullOrEmpty (e.Node.Name))
			{
				e.Node.Expand ();
				foreach (TreeNode node in e.Node.Nodes)
				{
					node.Checked = true;
				}
			}
			else
			{
				_file.AddMac (e.Node.Name);
			}
		}
		else
		{
			if (!string.IsNullOrEmpty (e.Node.Name))
			{
				_file.RemoveMac (e.Node.Name);
			}
		}
	}

	private void txt_confirmPassword_TextChanged (object sender, EventArgs e)
	{
		// Starts at 2 and adds 2 for each of four tests, giving 2 to 10. "password" scores 4
		// (lower case, length 8). "Passw0rd!" scores 10: mixed case, letters with a digit, a
		// symbol, and length 9.
		int strength = 2;
		bool hasLowerCase = false;
		bool hasUpperCase = false;
		bool hasNumber = false;
		bool hasSpecial = false;

		foreach (var c in txt_confirmPassword.CharacterData)
		{
			// Each character counts in exactly one class. Anything not lower, upper or numeric, a
			// space included, counts as special.
			if (char.IsLower (c))
			{
				hasLowerCase = true;
			}
			else if (char.IsUpper (c))
			{
				hasUpperCase = true;
			}
			else if (char.IsNumber (c))
			{
				hasNumber = true;
			}
			else
			{
				hasSpecial = true;
			}
		}

		if (hasUpperCase && hasLowerCase)
		{
			strength += 2;
		}

		if ((hasLowerCase || hasUpperCase) && hasNumber)
		{
			strength += 2;
		}

		if (hasSpecial)
		{
			strength += 2;
		}

		if (txt_confirmPassword.Text.Length >= 8)
		{
			strength += 2;
		}

		// update strength
		passwordStrength1.Strength = strength;
		// Labels: 10 is Perfect, 8 is Good, 6 is Secure, and anything below 6 is Very Weak, which
		// is also the score VerifyCreateInput refuses.
		string strengthType = "Very Weak";
		if (strength == 10)
		{
			strengthType = "Perfect";
		}
		else if (strength >= 8)
		{
			strengthType = "Good";
		}
		else if (strength >= 6)
		{
			strengthType = "Secure";
		}
		passwordStrength1.StrengthText = "Password Strength: " + strengthType;
	}

	/// <summary>
	/// None of these four handlers reads the sender's Checked value. Three hide the thumbprint
	/// panel and rdo_anonymous's handler shows it.
	/// </summary>
	private void rdo_random_CheckedChanged (object sender, EventArgs e)
	{
		pnl_anonymous.Visible = false;
	}

	private void rdo_off_CheckedChanged (object sender, EventArgs e)
	{
		pnl_anonymous.Visible = false;
	}

	private void rdo_anonymous_CheckedChanged (object sender, EventArgs e)
	{
		pnl_anonymous.Visible = true;
	}

	private void radbtn_on_CheckedChanged (object sender, EventArgs e)
	{
		pnl_anonymous.Visible = false;
	}

	private void registerMenuItem_Click (object sender, EventArgs e)
	{
		if (ApplicationSettings.Instance.IsRegistered)
		{
			// RegisterForm is reached only when ApplicationSettings already reports the install as
			// registered; otherwise NotRegisteredForm opens.
			var registration = new RegisterForm ();
			registration.Show (this);
		}
		else
		{
			var unregister = new NotRegisteredForm ();
			unregister.Show (this);
		}
	}

	private void createFileMenuItem_Click (object sender, EventArgs e)
	{
		// The editor is shown without an owner, and only then is this form passed to
		// ReplaceLauncher.
		var editor = new FileEditorForm ();
		editor.Show ();
		editor.ReplaceLauncher (this);
	}

	private void buyMenuItem_Click (object sender, EventArgs e)
	{
		// Reachable only while buyMenuItem is visible, which the constructor limits to the free
		// version.
		var upgrade = new UpgradeForm ();
		upgrade.Show (this);
	}

	private void createLicenseMenuItem_Click (object sender, EventArgs e)
	{
		// Reachable only while createLicenseMenuItem is visible, which the constructor limits to
		// registered installs.
		var license = new LicenseForm ();
		license.Show (this);
	}
}

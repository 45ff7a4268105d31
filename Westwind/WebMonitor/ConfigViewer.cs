/*
 * Shows a dialog for editing the monitor's global settings and applies the chosen auto-launch mode
 * to Windows. Each wwTextBox names a property of the public Config field, which the constructor
 * takes from the site list, and Load binds them all with one helper call before setting the radio
 * buttons from the saved launch mode. Ok turns the radio buttons into a mode and hands it to
 * SetLaunchOnStartup, which writes or deletes the registry Run value and installs or removes the
 * Windows service. Ok then saves the whole site list. Other buttons start or stop the service,
 * open the virtual-directory form, and copy the sender and recipients into every site.
 */
namespace Westwind.WebMonitor
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ConfigViewer : System.Windows.Forms.Form
	{
		private Westwind.Windows.wwTextBox txtMailServer;
		private Westwind.Windows.wwTextBox txtEmailFrom;
		private Westwind.Windows.wwTextBox txtLogFile;
		private Westwind.Windows.wwTextBox txtProxyPassword;
		private Westwind.Windows.wwTextBox txtProxyUserName;
		private Westwind.Windows.wwTextBox txtProxyServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the site list whose Config this dialog edits; Ok saves it and Update all sites
		/// walks it by index.
		/// </summary>
		private Westwind.WebMonitor.Components.WebMonitorSiteList SiteList;
		private System.Windows.Forms.Label label7;
		private Westwind.Windows.wwTextBox wwTextBox1;
		private System.Windows.Forms.Label label8;
		private Westwind.Windows.wwTextBox wwTextBox2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label9;
		private Westwind.Windows.wwTextBox txtRecipients;
		private System.Windows.Forms.HelpProvider oHelp;
		/// <summary>
		/// Named as the binding source ("Config") by every bound text box, and set in the SiteList
		/// constructor from SiteList.Config.
		/// </summary>
		public Westwind.WebMonitor.Components.WebMonitorConfig Config;
		private System.Windows.Forms.GroupBox grpAutoLaunch;
		private System.Windows.Forms.RadioButton radNoLaunch;
		private System.Windows.Forms.RadioButton radLaunchTaskbar;
		private System.Windows.Forms.RadioButton radLaunchService;
		private System.Windows.Forms.Button btnStartService;
		private System.Windows.Forms.GroupBox groupBox3;
		private Westwind.Windows.wwTextBox wwTextBox3;
		private System.Windows.Forms.Label label10;
		/// <summary>
		/// Backing field for the LaunchOnStartup property only; Load and Ok read and write
		/// Config.LaunchOnStartup instead.
		/// </summary>
		private Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode nLaunchOnStartup;
		private System.Windows.Forms.Label label11;
		private Westwind.Windows.wwTextBox txtDetailFileSize;
		private Westwind.Windows.wwTextBox txtDetailLogFileSize;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button btnCreateVirtual;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button cmdSitesEmailUpdate;

		/// <summary>
		/// Each bound box pairs ControlSourceObject "Config" with a property name, for example
		/// txtMailServer with MailServer and wwTextBox2 with MailServerPassword. btnStartService is
		/// created disabled, and only ConfigViewer_Load enables it. The ToolTip is created with
		/// this.components, so Dispose releases it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigViewer));
			this.txtMailServer = new Westwind.Windows.wwTextBox();
			this.txtEmailFrom = new Westwind.Windows.wwTextBox();
			this.txtLogFile = new Westwind.Windows.wwTextBox();
			this.txtProxyPassword = new Westwind.Windows.wwTextBox();
			this.txtProxyUserName = new Westwind.Windows.wwTextBox();
			this.txtProxyServer = new Westwind.Windows.wwTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.cmdSitesEmailUpdate = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.wwTextBox1 = new Westwind.Windows.wwTextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.wwTextBox2 = new Westwind.Windows.wwTextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtRecipients = new Westwind.Windows.wwTextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.oHelp = new System.Windows.Forms.HelpProvider();
			this.txtDetailLogFileSize = new Westwind.Windows.wwTextBox();
			this.radNoLaunch = new System.Windows.Forms.RadioButton();
			this.grpAutoLaunch = new System.Windows.Forms.GroupBox();
			this.btnStartService = new System.Windows.Forms.Button();
			this.radLaunchService = new System.Windows.Forms.RadioButton();
			this.radLaunchTaskbar = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.wwTextBox3 = new Westwind.Windows.wwTextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.txtDetailFileSize = new Westwind.Windows.wwTextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.btnCreateVirtual = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.grpAutoLaunch.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtMailServer
			// 
			this.txtMailServer.BindingProperty = "Text";
			this.txtMailServer.ControlSourceObject = "Config";
			this.txtMailServer.ControlSourceProperty = "MailServer";
			this.txtMailServer.Location = new System.Drawing.Point(128, 30);
			this.txtMailServer.Name = "txtMailServer";
			this.txtMailServer.Size = new System.Drawing.Size(248, 21);
			this.txtMailServer.TabIndex = 0;
			this.txtMailServer.Text = "";
			// 
			// txtEmailFrom
			// 
			this.txtEmailFrom.BindingProperty = "Text";
			this.txtEmailFrom.ControlSourceObject = "Config";
			this.txtEmailFrom.ControlSourceProperty = "EmailFrom";
			this.txtEmailFrom.Location = new System.Drawing.Point(128, 102);
			this.txtEmailFrom.Name = "txtEmailFrom";
			this.txtEmailFrom.Size = new System.Drawing.Size(248, 21);
			this.txtEmailFrom.TabIndex = 3;
			this.txtEmailFrom.Text = "";
			this.toolTip.SetToolTip(this.txtEmailFrom, "Email address of the sender. Can be plain like \'monitor@company.example\' or extended" +
				": \'\"Web Monitor\" <monitor@company.example>");
			// 
			// txtLogFile
			// 
			this.txtLogFile.BindingProperty = "Text";
			this.txtLogFile.ControlSourceObject = "Config";
			this.txtLogFile.ControlSourceProperty = "LogFile";
			this.txtLogFile.Location = new System.Drawing.Point(7, 39);
			this.txtLogFile.Name = "txtLogFile";
			this.txtLogFile.Size = new System.Drawing.Size(280, 21);
			this.txtLogFile.TabIndex = 0;
			this.txtLogFile.Text = "";
			// 
			// txtProxyPassword
			// 
			this.txtProxyPassword.BindingProperty = "Text";
			this.txtProxyPassword.ControlSourceObject = "Config";
			this.txtProxyPassword.ControlSourceProperty = "ProxyPassword";
			this.txtProxyPassword.Location = new System.Drawing.Point(128, 270);
			this.txtProxyPassword.Name = "txtProxyPassword";
			this.txtProxyPassword.Size = new System.Drawing.Size(248, 21);
			this.txtProxyPassword.TabIndex = 7;
			this.txtProxyPassword.Text = "";
			// 
			// txtProxyUserName
			// 
			this.txtProxyUserName.BindingProperty = "Text";
			this.txtProxyUserName.ControlSourceObject = "Config";
			this.txtProxyUserName.ControlSourceProperty = "ProxyUsername";
			this.txtProxyUserName.Location = new System.Drawing.Point(128, 246);
			this.txtProxyUserName.Name = "txtProxyUserName";
			this.txtProxyUserName.Size = new System.Drawing.Size(248, 21);
			this.txtProxyUserName.TabIndex = 6;
			this.txtProxyUserName.Text = "";
			// 
			// txtProxyServer
			// 
			this.txtProxyServer.BindingProperty = "Text";
			this.txtProxyServer.ControlSourceObject = "Config";
			this.txtProxyServer.ControlSourceProperty = "ProxyServer";
			this.txtProxyServer.Location = new System.Drawing.Point(128, 222);
			this.txtProxyServer.Name = "txtProxyServer";
			this.txtProxyServer.Size = new System.Drawing.Size(248, 21);
			this.txtProxyServer.TabIndex = 5;
			this.txtProxyServer.Text = "";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(57, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 17);
			this.label1.TabIndex = 6;
			this.label1.Text = "Mail Server:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(7, 23);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 11);
			this.label3.TabIndex = 8;
			this.label3.Text = "Message Log File:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(50, 225);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(71, 17);
			this.label4.TabIndex = 9;
			this.label4.Text = "Proxy Server:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(31, 249);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(90, 17);
			this.label5.TabIndex = 10;
			this.label5.Text = "Proxy Username:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Location = new System.Drawing.Point(34, 272);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(87, 17);
			this.label6.TabIndex = 11;
			this.label6.Text = "Proxy Password:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdOk
			// 
			this.cmdOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOk.Location = new System.Drawing.Point(540, 318);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(75, 25);
			this.cmdOk.TabIndex = 8;
			this.cmdOk.Text = "&Ok";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(620, 318);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 25);
			this.cmdCancel.TabIndex = 9;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.cmdSitesEmailUpdate);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(384, 184);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Mail Server Settings ";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Location = new System.Drawing.Point(39, 96);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(74, 17);
			this.label12.TabIndex = 27;
			this.label12.Text = "Sender Email:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdSitesEmailUpdate
			// 
			this.cmdSitesEmailUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdSitesEmailUpdate.Font = new System.Drawing.Font("Tahoma", 8F);
			this.oHelp.SetHelpString(this.cmdSitesEmailUpdate, "");
			this.cmdSitesEmailUpdate.Location = new System.Drawing.Point(24, 152);
			this.cmdSitesEmailUpdate.Name = "cmdSitesEmailUpdate";
			this.oHelp.SetShowHelp(this.cmdSitesEmailUpdate, true);
			this.cmdSitesEmailUpdate.Size = new System.Drawing.Size(88, 21);
			this.cmdSitesEmailUpdate.TabIndex = 4;
			this.cmdSitesEmailUpdate.TabStop = false;
			this.cmdSitesEmailUpdate.Text = "Update all sites";
			this.toolTip.SetToolTip(this.cmdSitesEmailUpdate, "Updates the default recipients and sender email on all sites");
			this.cmdSitesEmailUpdate.Click += new System.EventHandler(this.cmdSitesEmailUpdate_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.TabIndex = 0;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Location = new System.Drawing.Point(63, 58);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(58, 17);
			this.label7.TabIndex = 16;
			this.label7.Text = "Username:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// wwTextBox1
			// 
			this.wwTextBox1.BindingProperty = "Text";
			this.wwTextBox1.ControlSourceObject = "Config";
			this.wwTextBox1.ControlSourceProperty = "MailServerUsername";
			this.wwTextBox1.Location = new System.Drawing.Point(128, 54);
			this.wwTextBox1.Name = "wwTextBox1";
			this.wwTextBox1.Size = new System.Drawing.Size(248, 21);
			this.wwTextBox1.TabIndex = 1;
			this.wwTextBox1.Text = "";
			this.toolTip.SetToolTip(this.wwTextBox1, "Optional username for mail server login");
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Location = new System.Drawing.Point(66, 82);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(55, 17);
			this.label8.TabIndex = 18;
			this.label8.Text = "Password:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// wwTextBox2
			// 
			this.wwTextBox2.BindingProperty = "Text";
			this.wwTextBox2.ControlSourceObject = "Config";
			this.wwTextBox2.ControlSourceProperty = "MailServerPassword";
			this.wwTextBox2.Location = new System.Drawing.Point(128, 78);
			this.wwTextBox2.Name = "wwTextBox2";
			this.wwTextBox2.PasswordChar = '*';
			this.wwTextBox2.Size = new System.Drawing.Size(248, 21);
			this.wwTextBox2.TabIndex = 2;
			this.wwTextBox2.Text = "";
			this.toolTip.SetToolTip(this.wwTextBox2, "Optional password for mail server login");
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(8, 208);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(384, 104);
			this.groupBox2.TabIndex = 19;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = " HTTP Settings ";
			// 
			// txtRecipients
			// 
			this.txtRecipients.BindingProperty = "Text";
			this.txtRecipients.ControlSourceObject = "Config";
			this.txtRecipients.ControlSourceProperty = "Recipients";
			this.txtRecipients.Location = new System.Drawing.Point(128, 126);
			this.txtRecipients.Multiline = true;
			this.txtRecipients.Name = "txtRecipients";
			this.txtRecipients.Size = new System.Drawing.Size(248, 57);
			this.txtRecipients.TabIndex = 4;
			this.txtRecipients.Text = "";
			this.toolTip.SetToolTip(this.txtRecipients, "The default recipients assigned to new sites. These recipients are the ones that" +
				" receive notification on failures.");
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.label9.Location = new System.Drawing.Point(23, 129);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(98, 17);
			this.label9.TabIndex = 23;
			this.label9.Text = "Default Recipients:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// oHelp
			// 
			this.oHelp.HelpNamespace = "webmonitor.chm";
			// 
			// txtDetailLogFileSize
			// 
			this.txtDetailLogFileSize.BindingProperty = "Text";
			this.txtDetailLogFileSize.ControlSourceObject = "Config";
			this.txtDetailLogFileSize.ControlSourceProperty = "DetailLogFileSize";
			this.oHelp.SetHelpString(this.txtDetailLogFileSize, "");
			this.txtDetailLogFileSize.Location = new System.Drawing.Point(176, 109);
			this.txtDetailLogFileSize.Name = "txtDetailLogFileSize";
			this.oHelp.SetShowHelp(this.txtDetailLogFileSize, true);
			this.txtDetailLogFileSize.Size = new System.Drawing.Size(110, 21);
			this.txtDetailLogFileSize.TabIndex = 2;
			this.txtDetailLogFileSize.Text = "";
			this.txtDetailLogFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip.SetToolTip(this.txtDetailLogFileSize, "Determines the maximum log size for the detail log. If the size exceeds this byt" +
				"e count the log is truncated.");
			// 
			// radNoLaunch
			// 
			this.radNoLaunch.BackColor = System.Drawing.SystemColors.Control;
			this.radNoLaunch.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radNoLaunch.Location = new System.Drawing.Point(17, 17);
			this.radNoLaunch.Name = "radNoLaunch";
			this.radNoLaunch.Size = new System.Drawing.Size(104, 18);
			this.radNoLaunch.TabIndex = 0;
			this.radNoLaunch.Text = "No Auto Launch";
			// 
			// grpAutoLaunch
			// 
			this.grpAutoLaunch.Controls.Add(this.btnStartService);
			this.grpAutoLaunch.Controls.Add(this.radLaunchService);
			this.grpAutoLaunch.Controls.Add(this.radLaunchTaskbar);
			this.grpAutoLaunch.Controls.Add(this.radNoLaunch);
			this.grpAutoLaunch.Location = new System.Drawing.Point(401, 155);
			this.grpAutoLaunch.Name = "grpAutoLaunch";
			this.grpAutoLaunch.Size = new System.Drawing.Size(296, 103);
			this.grpAutoLaunch.TabIndex = 25;
			this.grpAutoLaunch.TabStop = false;
			this.grpAutoLaunch.Text = " Auto Launch when Windows starts ";
			// 
			// btnStartService
			// 
			this.btnStartService.Enabled = false;
			this.btnStartService.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStartService.Location = new System.Drawing.Point(34, 71);
			this.btnStartService.Name = "btnStartService";
			this.btnStartService.Size = new System.Drawing.Size(80, 23);
			this.btnStartService.TabIndex = 3;
			this.btnStartService.Text = "Start Service";
			this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
			// 
			// radLaunchService
			// 
			this.radLaunchService.BackColor = System.Drawing.SystemColors.Control;
			this.radLaunchService.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radLaunchService.Location = new System.Drawing.Point(17, 53);
			this.radLaunchService.Name = "radLaunchService";
			this.radLaunchService.Size = new System.Drawing.Size(264, 18);
			this.radLaunchService.TabIndex = 2;
			this.radLaunchService.Text = "Launch as Windows Service (no User Interface)";
			// 
			// radLaunchTaskbar
			// 
			this.radLaunchTaskbar.BackColor = System.Drawing.SystemColors.Control;
			this.radLaunchTaskbar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radLaunchTaskbar.Location = new System.Drawing.Point(17, 35);
			this.radLaunchTaskbar.Name = "radLaunchTaskbar";
			this.radLaunchTaskbar.Size = new System.Drawing.Size(255, 18);
			this.radLaunchTaskbar.TabIndex = 1;
			this.radLaunchTaskbar.Text = "Auto Launch in Taskbar when Windows starts";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtDetailLogFileSize);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.wwTextBox3);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.txtLogFile);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Location = new System.Drawing.Point(400, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(296, 138);
			this.groupBox3.TabIndex = 26;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = " Logging ";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.Location = new System.Drawing.Point(6, 113);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(178, 17);
			this.label11.TabIndex = 11;
			this.label11.Text = "Max Detail Log File Size (in bytes):";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// wwTextBox3
			// 
			this.wwTextBox3.BindingProperty = "Text";
			this.wwTextBox3.ControlSourceObject = "Config";
			this.wwTextBox3.ControlSourceProperty = "DetailLogFile";
			this.wwTextBox3.Location = new System.Drawing.Point(6, 85);
			this.wwTextBox3.Name = "wwTextBox3";
			this.wwTextBox3.Size = new System.Drawing.Size(280, 21);
			this.wwTextBox3.TabIndex = 1;
			this.wwTextBox3.Text = "";
			// 
			// label10
			// 
			this.label10.BackColor = System.Drawing.Color.Transparent;
			this.label10.Location = new System.Drawing.Point(6, 70);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(136, 11);
			this.label10.TabIndex = 9;
			this.label10.Text = "Detail Log File:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtDetailFileSize
			// 
			this.txtDetailFileSize.BindingProperty = "Text";
			this.txtDetailFileSize.ControlSourceObject = null;
			this.txtDetailFileSize.ControlSourceProperty = "";
			this.txtDetailFileSize.Location = new System.Drawing.Point(0, 0);
			this.txtDetailFileSize.Name = "txtDetailFileSize";
			this.txtDetailFileSize.TabIndex = 0;
			this.txtDetailFileSize.Text = "";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.btnCreateVirtual);
			this.groupBox4.Location = new System.Drawing.Point(400, 264);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(296, 48);
			this.groupBox4.TabIndex = 27;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = " Web Interface ";
			// 
			// btnCreateVirtual
			// 
			this.btnCreateVirtual.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCreateVirtual.Location = new System.Drawing.Point(16, 18);
			this.btnCreateVirtual.Name = "btnCreateVirtual";
			this.btnCreateVirtual.Size = new System.Drawing.Size(264, 23);
			this.btnCreateVirtual.TabIndex = 4;
			this.btnCreateVirtual.Text = "Create WebMonitorWebService Virtual";
			this.btnCreateVirtual.Click += new System.EventHandler(this.btnCreateVirtual_Click);
			// 
			// ConfigViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(706, 351);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.grpAutoLaunch);
			this.Controls.Add(this.txtRecipients);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.txtEmailFrom);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.wwTextBox2);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.wwTextBox1);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtProxyPassword);
			this.Controls.Add(this.txtProxyUserName);
			this.Controls.Add(this.txtProxyServer);
			this.Controls.Add(this.txtMailServer);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.oHelp.SetHelpKeyword(this, "_0TW0XLMG6.htm");
			this.oHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ConfigViewer";
			this.oHelp.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Web Monitor Configuration";
			this.Load += new System.EventHandler(this.ConfigViewer_Load);
			this.groupBox1.ResumeLayout(false);
			this.grpAutoLaunch.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Builds the controls only; SiteList and Config are not assigned here.
        /// </summary>
        public ConfigViewer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// SiteList must not be null, because its Config is read right away.
		/// </summary>
		public ConfigViewer( Westwind.WebMonitor.Components.WebMonitorSiteList SiteList )
		{
			InitializeComponent();

			this.SiteList = SiteList;
			Config = SiteList.Config;

			// *** Don't let the user select service mode in eval versions
			if (UnlockKey.RegType != RegTypes.Service)
			{
				// Without the Service registration type, service mode and the web interface
				// virtual cannot be chosen.
				this.radLaunchService.Enabled = false;
				this.btnCreateVirtual.Enabled = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the ToolTip. It is disposed only on the explicit dispose path
			// (disposing true), not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// Starts at None, so None is the result whenever neither the taskbar nor the service
			// radio is checked, including when radNoLaunch is checked.
			Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode Mode =
				   Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.None;

			if (radLaunchTaskbar.Checked)
				Mode = Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Taskbar;
			else if (radLaunchService.Checked)
				Mode = Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Service;

			// The mode is stored in Config only when the registry and service step succeeds, so the
			// saved setting is what actually got installed; otherwise the user is told.
			if (SetLaunchOnStartup( Mode ))
				Config.LaunchOnStartup = Mode;		
			else
				MessageBox.Show("The launch mode couldn't be set, it stays as it was.", "Web Monitor",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation );

			// Config belongs to SiteList, so this one Save persists both the edited settings and
			// any per-site changes made by "Update all sites".
			SiteList.Save();
			Close();
		}

		private void ConfigViewer_Load(object sender, System.EventArgs e)
		{			
			// The bound text boxes find their source through ControlSourceObject "Config", which
			// is the public Config field. That field must be set before Load, which only the
			// SiteList constructor does.
			this.DataBind();

			// Any mode other than Taskbar or Service falls through to checking radNoLaunch, so
			// exactly one radio ends up selected.
			Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode Mode = Config.LaunchOnStartup;
			if ( Mode == Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Taskbar)
				radLaunchTaskbar.Checked = true;
			else if (Mode == Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Service)
			{
				radLaunchService.Checked = true;
				Westwind.WebMonitor.Components.WindowsServiceManager Service = new Westwind.WebMonitor.Components.WindowsServiceManager();
				// The Start/Stop button is enabled only when service mode is saved and the service
				// is already installed. It stays disabled after picking the service option until
				// the dialog is reopened.
				if (Service.IsServiceInstalled( "WebMonitorService" ))
				{
					this.btnStartService.Enabled = true;
					if ( Service.IsServiceRunning( "WebMonitorService" ) )
						this.btnStartService.Text = "Stop Service";
					else
						btnStartService.Text = "Start Service";
				}
			}
			else
				radNoLaunch.Checked = true;
		}

		private void DataBind()
		{
			Westwind.Windows.wwDataControlHelper.FormBindData( this );
		}

		/// <summary>
		/// Each click does one start or one stop and swaps the caption only when that call
		/// succeeds. After a failure the caption is unchanged, so the next click retries the same
		/// action.
		/// </summary>
		private void btnStartService_Click(object sender, System.EventArgs e)
		{
			Westwind.WebMonitor.Components.WindowsServiceManager Service = 
				    new Westwind.WebMonitor.Components.WindowsServiceManager();

			// The button caption is the only record of the service state. Any change to these
			// literal captions must also be made in ConfigViewer_Load and below, or the toggle
			// takes the wrong branch.
			if ( this.btnStartService.Text == "Start Service")
			{
				if ( !Service.StartService( "WebMonitorService" ) )
				{
					System.Windows.Forms.MessageBox.Show("Service couldn't be started. Please use the Windows Service Manager." , "Web Monitor" ,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Service started." , "Web Monitor" ,
						MessageBoxButtons.OK, MessageBoxIcon.Information );
					this.btnStartService.Text = "Stop Service";
				}
			}
			else
			{
				if ( !Service.StopService( "WebMonitorService" ) )
				{
					System.Windows.Forms.MessageBox.Show("Service couldn't be stopped. Please use the Windows Service Manager." , "Web Monitor" ,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation  );
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Service stopped." , "Web Monitor" ,
						MessageBoxButtons.OK, MessageBoxIcon.Information );
					this.btnStartService.Text = "Start Service";
				}
			}
		}

        /// <summary>
        /// Reads and writes nLaunchOnStartup only; it does not call SetLaunchOnStartup or touch the
        /// registry or the service.
        /// </summary>
        public Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode LaunchOnStartup
		{
			set {nLaunchOnStartup = value;}
			get { return nLaunchOnStartup;}
		}
		
		/// <summary>
		///  Sets the Run registry key and installs or removes the service
		/// </summary>
		/// <param name="AutoLaunch"></param>
		/// <returns></returns>
		public bool SetLaunchOnStartup( Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode AutoLaunch )
		{			
			// Any failure, such as writing under HKEY_LOCAL_MACHINE without administrator rights,
			// is caught below and reported only as a false return plus a debug line.
			try 
			{
				// *** Handle writing/deleting the Run registry key
				Microsoft.Win32.RegistryKey RegWebMonitor = 
					Microsoft.Win32.Registry.LocalMachine.OpenSubKey( 
						"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
						true );

				// The Run value quotes the executable path so paths with spaces survive. The
				// -trayicon switch starts the tray mode.
				if (AutoLaunch == Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Taskbar)
					RegWebMonitor.SetValue( "WebMonitor", 
                        "\"" + Westwind.WebMonitor.Components.wwUtils.GetAppStartPath(null) +
						"\\Webmonitor.exe\" -trayicon" );
				else 
				{
					try
					{
						// DeleteValue throws when the value does not exist. Swallowing that makes
						// the None and Service modes safe to apply repeatedly.
						RegWebMonitor.DeleteValue( "WebMonitor" );
					}
					catch{}
				}
				// The key is closed after the value has been written or deleted and before any
				// service work begins.
				if (RegWebMonitor != null)
					RegWebMonitor.Close();

				// *** Handle installing the service if mode is requested
				Westwind.WebMonitor.Components.WindowsServiceManager Service = 
					new Westwind.WebMonitor.Components.WindowsServiceManager();

				// In Service mode the Run value was already deleted above, so the service and a
				// tray entry are not both set to start with Windows.
				if (AutoLaunch == Westwind.WebMonitor.Components.WebMonitorAutoLaunchMode.Service)
				{
					// This short-circuits, so installation is tried only when the service is
					// missing. The message shows only when that install returns false.
					if ( !Service.IsServiceInstalled("WebMonitorService") &&
						!Service.InstallService( "\"" + Westwind.WebMonitor.Components.wwUtils.GetAppStartPath(null) +
							"\\webmonitor.exe\" -service",
							"WebMonitorService",
							"West Wind Web Monitor Service" 
 						))
						System.Windows.Forms.MessageBox.Show( "Installtion of Web Monitor Service failed.", 
							                                  "Web Monitor",
													          System.Windows.Forms.MessageBoxButtons.OK,
							                                  System.Windows.Forms.MessageBoxIcon.Exclamation );
				}
				else
				{
					// Both None and Taskbar remove an installed service. For example, switching
					// from Service to Taskbar writes the Run value, then stops the running service
					// and uninstalls it.
					if ( Service.IsServiceInstalled( "WebMonitorService" ) )
					{
						// The service is stopped before uninstalling so the removal does not act
						// on a running service. StopService's result is not checked.
						if ( Service.IsServiceRunning("WebMonitorService") )
							Service.StopService("WebMonitorService");
						if ( !Service.UnInstallService("WebMonitorService") )
							System.Windows.Forms.MessageBox.Show( "Un-installtion of Web Monitor Service failed.", 
								                                  "Web Monitor",
								                                  System.Windows.Forms.MessageBoxButtons.OK,
								                                  System.Windows.Forms.MessageBoxIcon.Exclamation );
					}
				}
			} 
			catch(System.Exception e) 
			{
                // Only exceptions reach here. A false result from InstallService or
                // UnInstallService shows its own message box but still ends at return true, so Ok
                // stores that mode.
                System.Diagnostics.Debug.WriteLine("Registry Key Failure: " + e.Message);
				return false;
			}
			return true;
		}

		private void btnCreateVirtual_Click(object sender, System.EventArgs e)
		{
			// Shown modeless with Show, so this dialog stays usable and keeps no reference to the
			// new form.
			CreateVirtual frmVirtual = new CreateVirtual();
			frmVirtual.Show();
		}

		/// <summary>
		/// This overwrites every site's sender and recipients with the current text box values,
		/// which were bound into Config. Nothing is saved until Ok, and Cancel does not undo these
		/// in-memory changes.
		/// </summary>
		private void cmdSitesEmailUpdate_Click(object sender, System.EventArgs e)
		{
			// *** Loop through all sites and update the sender id and default recipients ***
			for (int x=0; x < SiteList.Count; x++)
			{
				// With an empty list the loop body never runs. Otherwise each site gets the same
				// two Config values, so after three sites all three share one sender and one
				// recipients string.
				Westwind.WebMonitor.Components.WebMonitorSite Site = SiteList[x];
				Site.EmailFrom = Config.EmailFrom;
				// The recipients box is multiline, and its whole text, line breaks included, is
				// assigned to EmailAddress as one string.
				Site.EmailAddress = Config.Recipients;
			}
		}				
	}
}

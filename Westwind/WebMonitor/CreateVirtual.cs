/*
 * Provides a dialog that creates an IIS virtual directory for the Web Monitor web service under a
 * local web site the user picks. When the form loads, the site list is read through
 * VirtualDirectory into Sites, and each site name is added to the combo box. Create Virtual uses
 * the selected index to get the site's IIS path. It combines that path with the domain and virtual
 * name from the text boxes and calls CreateVirtual. Once creation succeeds, Test opens a browser
 * at the URL built from the same two text boxes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
	/// <summary>
	/// Summary description for CreateVirtual.
	/// </summary>
	public class CreateVirtual : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox lstSites;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCreateVirtual;
		private System.Windows.Forms.TextBox txtVirtual;
		private System.Windows.Forms.Button btnGoUrl;
		private System.Windows.Forms.HelpProvider oHelp;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtDomain;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// Parallel to the items in lstSites: entry x is shown at combo index x, so SelectedIndex
		/// picks the matching site.
		/// </summary>
		private Westwind.WebMonitor.Components.WebSiteEntry[] Sites;

		/// <summary>
		/// Besides laying out the controls, this wires the Load, Click and Paint handlers and sets
		/// the default field values "localhost" and "WebMonitorWebService".
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CreateVirtual));
			this.txtVirtual = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCreateVirtual = new System.Windows.Forms.Button();
			this.lstSites = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnGoUrl = new System.Windows.Forms.Button();
			this.oHelp = new System.Windows.Forms.HelpProvider();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtDomain = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtVirtual
			// 
			this.txtVirtual.Location = new System.Drawing.Point(16, 112);
			this.txtVirtual.Name = "txtVirtual";
			this.txtVirtual.Size = new System.Drawing.Size(294, 21);
			this.txtVirtual.TabIndex = 3;
			this.txtVirtual.Text = "WebMonitorWebService";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Name of the Virtual Directory:";
			// 
			// btnCreateVirtual
			// 
			this.btnCreateVirtual.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCreateVirtual.Location = new System.Drawing.Point(16, 192);
			this.btnCreateVirtual.Name = "btnCreateVirtual";
			this.btnCreateVirtual.Size = new System.Drawing.Size(104, 23);
			this.btnCreateVirtual.TabIndex = 0;
			this.btnCreateVirtual.Text = "Create Virtual";
			this.btnCreateVirtual.Click += new System.EventHandler(this.btnCreateVirtual_Click);
			// 
			// lstSites
			// 
			this.lstSites.Location = new System.Drawing.Point(16, 160);
			this.lstSites.Name = "lstSites";
			this.lstSites.Size = new System.Drawing.Size(296, 21);
			this.lstSites.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(192, 11);
			this.label2.TabIndex = 4;
			this.label2.Text = "Local Web Site:";
			// 
			// btnGoUrl
			// 
			this.btnGoUrl.Enabled = false;
			this.btnGoUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnGoUrl.ForeColor = System.Drawing.Color.Blue;
			this.btnGoUrl.Location = new System.Drawing.Point(128, 192);
			this.btnGoUrl.Name = "btnGoUrl";
			this.btnGoUrl.Size = new System.Drawing.Size(104, 23);
			this.btnGoUrl.TabIndex = 1;
			this.btnGoUrl.Text = "Test";
			this.btnGoUrl.Click += new System.EventHandler(this.btnGoUrl_Click);
			// 
			// oHelp
			// 
			this.oHelp.HelpNamespace = "webmonitor.chm";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label3.Location = new System.Drawing.Point(16, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(304, 32);
			this.label3.TabIndex = 6;
			this.label3.Text = "This form allows you to create an IIS Web Virtual Directory for the Web Monitor We" +
				"b Administrate Interface.";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(224, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Domain Name or IP to create Virtual on:";
			// 
			// txtDomain
			// 
			this.txtDomain.Location = new System.Drawing.Point(16, 64);
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(294, 21);
			this.txtDomain.TabIndex = 2;
			this.txtDomain.Text = "localhost";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.label3);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(328, 43);
			this.panel1.TabIndex = 9;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// CreateVirtual
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(328, 221);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.btnGoUrl);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lstSites);
			this.Controls.Add(this.btnCreateVirtual);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtVirtual);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.oHelp.SetHelpKeyword(this, "_13o13sdjz.htm");
			this.oHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CreateVirtual";
			this.oHelp.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Create Virtual - Web Monitor Web Admin";
			this.Load += new System.EventHandler(this.CreateVirtual_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Sites stays null until the Load event runs LoadSites, so no handler that reads it should
		/// run before the form is shown.
		/// </summary>
		public CreateVirtual()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// A null result means IIS configuration could not be read; the user is warned and the list
		/// stays empty, leaving Create Virtual a no-op.
		/// </summary>
		private void LoadSites()
		{
		    VirtualDirectory Virtual = new VirtualDirectory();
			
			Sites = Virtual.GetWebSites();
			if (Sites == null)
			{
				MessageBox.Show("Couldn\'t read IIS Configuration\r\nMake sure IIS is installed on this machine.", "Web Monitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			for ( int x = 0; x < Sites.Length;x++)
			{
			    lstSites.Items.Add(Sites[x].SiteName);
			}
				
			// Preselects the first site so Create Virtual works without a choice; with no sites
			// the index stays -1.
			if (Sites.Length > 0)
			{
				lstSites.SelectedIndex = 0;
			}
		}

		private void CreateVirtual_Load(object sender, System.EventArgs e)
		{
			LoadSites();
		}

		private void btnCreateVirtual_Click(object sender, System.EventArgs e)
		{
		    int iSite = lstSites.SelectedIndex;
			// No site selected, or none loaded, so there is no IIS path to create under.
			if (iSite == -1)
			{
				return;
			}

			// The index is always valid here because the combo only ever holds names added from
			// Sites, in the same order.
			string vIISPath = Sites[iSite].IISPath;
				
			string Virtual = txtVirtual.Text;
			string DomainName = txtDomain.Text;
			VirtualDirectory VDir = new VirtualDirectory();
			// The virtual is created beneath the site's ROOT node, e.g. a site path ending "/1"
			// becomes ".../1/ROOT".
			VDir.IISPath = vIISPath + "/ROOT";
			VDir.Virtual = Virtual;
			VDir.DomainName = DomainName;
			// The physical folder is taken relative to the current working directory, not the
			// executable's folder.
			VDir.Path = Environment.CurrentDirectory + "\\WebMonitorWebService";
			// If CreateVirtual returns false, the user is warned and Test stays disabled.
			if (! VDir.CreateVirtual() )
			{
				MessageBox.Show("Couldn\'t create Virtual Directory\r\nMake sure IIS is installed on this machine.", "Web Monitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
		
			MessageBox.Show("Virtual Directory created", "Web Monitor", MessageBoxButtons.OK, MessageBoxIcon.Information);
			// Test stays disabled until a virtual has been created in this session.
			btnGoUrl.Enabled = true;

		}

		private void btnGoUrl_Click(object sender, System.EventArgs e)
		{
			wwUtils.GoUrl("http://" + txtDomain.Text + "/" + txtVirtual.Text + "/");
		    
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The gradient runs top to bottom over the panel's height, from InactiveCaptionText to
			// InactiveCaption.
			System.Drawing.Drawing2D.LinearGradientBrush oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0,0), new Point(0,panel1.Height),
				System.Drawing.SystemColors.InactiveCaptionText,System.Drawing.SystemColors.InactiveCaption );
 
			// Fills the panel with a vertical gradient sized to the panel's height.
			e.Graphics.FillRectangle(oBrush,0,0,this.Width,this.Height);
			oBrush.Dispose();
		}
	}
}

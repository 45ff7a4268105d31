/*
 * Builds a dialog for one site's settings, binds its controls to the Site field when it loads, and
 * on Save writes every binding back, hands the site to the list, saves the list and updates the
 * main form's tree node.
 */
namespace Westwind.WebMonitor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Westwind.WebMonitor.Components;
	using Westwind.Windows;

	/// <summary>
	/// Editor for one site's settings: a new site when no site is passed, else the site given.
	/// </summary>
	public class SiteViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// The site the controls are bound to (a field, as wwDataControlHelper reads fields).
		/// </summary>
		public WebMonitorSite Site;

		/// <summary>
		/// The saved site; null means nothing was saved.
		/// </summary>
		public WebMonitorSite oSelectedSite = null;

		private WebMonitorSiteList SiteList;
		private WebMonitorMain MainForm;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdCancel;

		/// <summary>
		/// MainForm, when given, gets the saved site through its UpdateSiteNode.
		/// </summary>
		public SiteViewer(WebMonitorSite Site, WebMonitorSiteList SiteList, WebMonitorMain MainForm)
		{
			InitializeComponent();

			this.SiteList = SiteList;
			this.MainForm = MainForm;
			// With no site given, the new one takes the list's Config defaults for sender and
			// recipients.
			this.Site = Site == null ? new WebMonitorSite(SiteList.Config) : Site;
		}

		private void InitializeComponent()
		{
			string[,] Fields = {
				{ "Site name:", "SiteName" },
				{ "Url:", "Url" },
				{ "Search for:", "SearchFor" },
				{ "Check every (secs):", "Frequency" },
				{ "Email from:", "EmailFrom" },
				{ "Recipients:", "EmailAddress" } };

			int y = 12;
			for (int x = 0; x < Fields.GetLength(0); x++)
			{
				Label lblField = new Label();
				lblField.Text = Fields[x, 0];
				lblField.SetBounds(8, y + 3, 112, 16);

				wwTextBox txtField = new wwTextBox();
				txtField.Name = "txt" + Fields[x, 1];
				txtField.ControlSourceObject = "Site";
				txtField.ControlSourceProperty = Fields[x, 1];
				txtField.SetBounds(124, y, 300, 21);
				if (Fields[x, 1] == "EmailAddress")
				{
					txtField.Multiline = true;
					txtField.Height = 60;
				}
				Controls.Add(lblField);
				Controls.Add(txtField);
				y += txtField.Height + 6;
			}

			wwCheckBox chkActive = new wwCheckBox();
			chkActive.Name = "chkActive";
			chkActive.Text = "Active";
			chkActive.ControlSourceObject = "Site";
			chkActive.ControlSourceProperty = "Active";
			chkActive.SetBounds(124, y, 120, 20);
			Controls.Add(chkActive);

			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdSave.Text = "&Save";
			this.cmdSave.SetBounds(268, y + 30, 75, 24);
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.SetBounds(349, y + 30, 75, 24);
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			Controls.Add(cmdSave);
			Controls.Add(cmdCancel);

			this.AcceptButton = cmdSave;
			this.CancelButton = cmdCancel;
			this.ClientSize = new System.Drawing.Size(436, y + 66);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Web Monitor Site";
			this.Load += new System.EventHandler(this.SiteViewer_Load);
		}

		private void SiteViewer_Load(object sender, System.EventArgs e)
		{
			// Binding runs on Load, after InitializeComponent has made the controls whose
			// ControlSourceObject "Site" names the field.
			Westwind.Windows.wwDataControlHelper.FormBindData(this);
		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			// *** Write back the field being edited as well
			foreach (Control loControl in Controls)
				foreach (Binding loBinding in loControl.DataBindings)
					loBinding.WriteValue();

			// The list gets the site before Save so the written file holds the edit.
			SiteList.UpdateSite(Site);
			SiteList.Save();
			// Set only here, so after Cancel a caller still reads null.
			oSelectedSite = Site;

			if (MainForm != null)
				MainForm.UpdateSiteNode(Site);

			Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}

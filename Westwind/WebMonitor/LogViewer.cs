/*
 * Displays two monitor logs, an error log and a detail log, that WebMonitorLogParser reads from
 * files named in SiteList.Config, and shows each newest first in its own ListView. The parsed
 * tables are cached in dtErrors and dtDetails: Load fills only the error tab, clicking a tab fills
 * that tab only if it isn't loaded yet, and Refresh or Clear forces a reparse. Double-clicking an
 * error, or choosing Show Details, writes two HTML preview files to the current directory and
 * shows them in an IEAutomation window. That window is reused while alive and is disposed on
 * closing, along with the preview files. Toolbar buttons open the raw log files in Notepad.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Westwind.WebMonitor.Components;
using TD.SandBar;
using System.Diagnostics;

namespace Westwind.WebMonitor
{
	public class LogViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cached parse of the error log; while null, LoadErrorLog(false) parses again instead of
		/// returning early.
		/// </summary>
		protected System.Data.DataTable dtErrors=null;
		/// <summary>
		/// Cached parse of the detail log, with the same null rule as dtErrors.
		/// </summary>
		protected System.Data.DataTable dtDetails=null;
		private System.Windows.Forms.TabControl LogTab;
		private System.Windows.Forms.TabPage pagErrorLog;
		private System.Windows.Forms.TabPage pagDetail;
		private System.Windows.Forms.Button btnClearErrorLog;

		protected WebMonitorSiteList SiteList =null;
		private System.Windows.Forms.Button btnRefreshErrorLog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnRefreshDetailLog;
		private System.Windows.Forms.Button btnClearDetailLog;
		private System.Windows.Forms.HelpProvider oHelp;
		private System.Windows.Forms.Label lblDetailLogCount;

		private System.Windows.Forms.Label lblErrorLogCount;
		private System.Windows.Forms.ColumnHeader clTime;
		private System.Windows.Forms.ColumnHeader clSite;
		private System.Windows.Forms.ColumnHeader clMessage;
		private System.Windows.Forms.ListView lstErrorLog;
		private System.Windows.Forms.ImageList Images;
		private TD.SandBar.SandBarManager SandBar;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.ButtonItem tbViewErrorLog;
		private TD.SandBar.ButtonItem tbViewDetail;
		private System.Windows.Forms.DataGridTextBoxColumn colTime;
		private System.Windows.Forms.DataGridTextBoxColumn colSite;
		private System.Windows.Forms.DataGridTextBoxColumn colSeconds;
		private System.Windows.Forms.DataGridTextBoxColumn colType;
		private System.Windows.Forms.DataGridTextBoxColumn colMessage;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader colSecs;
		private System.Windows.Forms.ListView lstDetailLog;
		private TD.SandBar.MenuBar menuBar1;
		private TD.SandBar.MenuBarItem menuBarItem1;
		private TD.SandBar.MenuBarItem menuBarItem2;
		private TD.SandBar.MenuBarItem menuBarItem3;
		private TD.SandBar.MenuBarItem menuBarItem4;
		private TD.SandBar.MenuBarItem menuBarItem5;
		private TD.SandBar.MenuBar menuBar2;
		private TD.SandBar.MenuBarItem menuBarItem6;
		private TD.SandBar.MenuBarItem menuBarItem7;
		private TD.SandBar.MenuBarItem menuBarItem8;
		private TD.SandBar.MenuBarItem menuBarItem9;
		private TD.SandBar.MenuBarItem menuBarItem10;
		private TD.SandBar.MenuButtonItem mnuErrorDetail;
		private TD.SandBar.ContextMenuBarItem ListContextMenu;


		/// <summary>
		/// The site list is only stored here; no log file is read until the Load event.
		/// </summary>
		public LogViewer(WebMonitorSiteList SiteList)
		{
			InitializeComponent();
			this.SiteList = SiteList;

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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LogViewer));
			this.LogTab = new System.Windows.Forms.TabControl();
			this.pagErrorLog = new System.Windows.Forms.TabPage();
			this.lstErrorLog = new System.Windows.Forms.ListView();
			this.clTime = new System.Windows.Forms.ColumnHeader();
			this.clSite = new System.Windows.Forms.ColumnHeader();
			this.clMessage = new System.Windows.Forms.ColumnHeader();
			this.Images = new System.Windows.Forms.ImageList(this.components);
			this.lblErrorLogCount = new System.Windows.Forms.Label();
			this.btnRefreshErrorLog = new System.Windows.Forms.Button();
			this.btnClearErrorLog = new System.Windows.Forms.Button();
			this.pagDetail = new System.Windows.Forms.TabPage();
			this.lstDetailLog = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.colSecs = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.lblDetailLogCount = new System.Windows.Forms.Label();
			this.btnRefreshDetailLog = new System.Windows.Forms.Button();
			this.btnClearDetailLog = new System.Windows.Forms.Button();
			this.oHelp = new System.Windows.Forms.HelpProvider();
			this.SandBar = new TD.SandBar.SandBarManager();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.menuBar2 = new TD.SandBar.MenuBar();
			this.menuBarItem6 = new TD.SandBar.MenuBarItem();
			this.menuBarItem7 = new TD.SandBar.MenuBarItem();
			this.menuBarItem8 = new TD.SandBar.MenuBarItem();
			this.menuBarItem9 = new TD.SandBar.MenuBarItem();
			this.menuBarItem10 = new TD.SandBar.MenuBarItem();
			this.ListContextMenu = new TD.SandBar.ContextMenuBarItem();
			this.mnuErrorDetail = new TD.SandBar.MenuButtonItem();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.tbViewErrorLog = new TD.SandBar.ButtonItem();
			this.tbViewDetail = new TD.SandBar.ButtonItem();
			this.colTime = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colSite = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colSeconds = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colType = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colMessage = new System.Windows.Forms.DataGridTextBoxColumn();
			this.menuBar1 = new TD.SandBar.MenuBar();
			this.menuBarItem1 = new TD.SandBar.MenuBarItem();
			this.menuBarItem2 = new TD.SandBar.MenuBarItem();
			this.menuBarItem3 = new TD.SandBar.MenuBarItem();
			this.menuBarItem4 = new TD.SandBar.MenuBarItem();
			this.menuBarItem5 = new TD.SandBar.MenuBarItem();
			this.LogTab.SuspendLayout();
			this.pagErrorLog.SuspendLayout();
			this.pagDetail.SuspendLayout();
			this.topSandBarDock.SuspendLayout();
			this.SuspendLayout();
			// 
			// LogTab
			// 
			this.LogTab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.LogTab.Controls.Add(this.pagErrorLog);
			this.LogTab.Controls.Add(this.pagDetail);
			this.LogTab.Location = new System.Drawing.Point(8, 40);
			this.LogTab.Name = "LogTab";
			this.LogTab.SelectedIndex = 0;
			this.LogTab.Size = new System.Drawing.Size(648, 400);
			this.LogTab.TabIndex = 1;
			this.LogTab.Click += new System.EventHandler(this.LogTab_Click);
			// 
			// pagErrorLog
			// 
			this.pagErrorLog.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pagErrorLog.Controls.Add(this.lstErrorLog);
			this.pagErrorLog.Controls.Add(this.lblErrorLogCount);
			this.pagErrorLog.Controls.Add(this.btnRefreshErrorLog);
			this.pagErrorLog.Controls.Add(this.btnClearErrorLog);
			this.pagErrorLog.Location = new System.Drawing.Point(4, 22);
			this.pagErrorLog.Name = "pagErrorLog";
			this.pagErrorLog.Size = new System.Drawing.Size(640, 374);
			this.pagErrorLog.TabIndex = 0;
			this.pagErrorLog.Text = "Error Log";
			// 
			// lstErrorLog
			// 
			this.lstErrorLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lstErrorLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.clTime,
																						   this.clSite,
																						   this.clMessage});
			this.lstErrorLog.FullRowSelect = true;
			this.lstErrorLog.Location = new System.Drawing.Point(8, 40);
			this.lstErrorLog.Name = "lstErrorLog";
			this.lstErrorLog.Size = new System.Drawing.Size(624, 328);
			this.lstErrorLog.SmallImageList = this.Images;
			this.lstErrorLog.TabIndex = 7;
			this.lstErrorLog.View = System.Windows.Forms.View.Details;
			this.lstErrorLog.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstErrorLog_MouseDown);
			this.lstErrorLog.DoubleClick += new System.EventHandler(this.lstErrorLog_DoubleClick);
			// 
			// clTime
			// 
			this.clTime.Text = "   Time";
			this.clTime.Width = 135;
			// 
			// clSite
			// 
			this.clSite.Text = "   Site ";
			this.clSite.Width = 145;
			// 
			// clMessage
			// 
			this.clMessage.Text = "  Message";
			this.clMessage.Width = 503;
			// 
			// Images
			// 
			this.Images.ImageSize = new System.Drawing.Size(16, 16);
			this.Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Images.ImageStream")));
			this.Images.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblErrorLogCount
			// 
			this.lblErrorLogCount.Location = new System.Drawing.Point(10, 14);
			this.lblErrorLogCount.Name = "lblErrorLogCount";
			this.lblErrorLogCount.Size = new System.Drawing.Size(112, 16);
			this.lblErrorLogCount.TabIndex = 6;
			// 
			// btnRefreshErrorLog
			// 
			this.btnRefreshErrorLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRefreshErrorLog.Location = new System.Drawing.Point(478, 8);
			this.btnRefreshErrorLog.Name = "btnRefreshErrorLog";
			this.btnRefreshErrorLog.TabIndex = 2;
			this.btnRefreshErrorLog.Text = "Refresh";
			this.btnRefreshErrorLog.Click += new System.EventHandler(this.btnRefreshErrorLog_Click);
			// 
			// btnClearErrorLog
			// 
			this.btnClearErrorLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClearErrorLog.Location = new System.Drawing.Point(556, 8);
			this.btnClearErrorLog.Name = "btnClearErrorLog";
			this.btnClearErrorLog.TabIndex = 1;
			this.btnClearErrorLog.Text = "Clear Log";
			this.btnClearErrorLog.Click += new System.EventHandler(this.btnClearErrorLog_Click);
			// 
			// pagDetail
			// 
			this.pagDetail.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pagDetail.Controls.Add(this.lstDetailLog);
			this.pagDetail.Controls.Add(this.lblDetailLogCount);
			this.pagDetail.Controls.Add(this.btnRefreshDetailLog);
			this.pagDetail.Controls.Add(this.btnClearDetailLog);
			this.pagDetail.Location = new System.Drawing.Point(4, 22);
			this.pagDetail.Name = "pagDetail";
			this.pagDetail.Size = new System.Drawing.Size(640, 374);
			this.pagDetail.TabIndex = 1;
			this.pagDetail.Text = "Detail Log";
			// 
			// lstDetailLog
			// 
			this.lstDetailLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lstDetailLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.columnHeader1,
																						   this.columnHeader2,
																						   this.colSecs,
																						   this.columnHeader3});
			this.lstDetailLog.FullRowSelect = true;
			this.lstDetailLog.Location = new System.Drawing.Point(5, 40);
			this.lstDetailLog.Name = "lstDetailLog";
			this.lstDetailLog.Size = new System.Drawing.Size(627, 328);
			this.lstDetailLog.SmallImageList = this.Images;
			this.lstDetailLog.TabIndex = 8;
			this.lstDetailLog.View = System.Windows.Forms.View.Details;
			this.lstDetailLog.DoubleClick += new System.EventHandler(this.lstErrorLog_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "   Time";
			this.columnHeader1.Width = 135;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "   Site ";
			this.columnHeader2.Width = 145;
			// 
			// colSecs
			// 
			this.colSecs.Text = "Seconds";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "  Message";
			this.columnHeader3.Width = 503;
			// 
			// lblDetailLogCount
			// 
			this.lblDetailLogCount.Location = new System.Drawing.Point(10, 15);
			this.lblDetailLogCount.Name = "lblDetailLogCount";
			this.lblDetailLogCount.Size = new System.Drawing.Size(100, 16);
			this.lblDetailLogCount.TabIndex = 5;
			// 
			// btnRefreshDetailLog
			// 
			this.btnRefreshDetailLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRefreshDetailLog.Location = new System.Drawing.Point(478, 8);
			this.btnRefreshDetailLog.Name = "btnRefreshDetailLog";
			this.btnRefreshDetailLog.TabIndex = 4;
			this.btnRefreshDetailLog.Text = "Refresh";
			this.btnRefreshDetailLog.Click += new System.EventHandler(this.btnRefreshDetailLog_Click);
			// 
			// btnClearDetailLog
			// 
			this.btnClearDetailLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClearDetailLog.Location = new System.Drawing.Point(556, 8);
			this.btnClearDetailLog.Name = "btnClearDetailLog";
			this.btnClearDetailLog.TabIndex = 3;
			this.btnClearDetailLog.Text = "Clear Log";
			this.btnClearDetailLog.Click += new System.EventHandler(this.btnClearDetailLog_Click);
			// 
			// oHelp
			// 
			this.oHelp.HelpNamespace = "webmonitor.chm";
			// 
			// SandBar
			// 
			this.SandBar.OwnerForm = this;
			// 
			// bottomSandBarDock
			// 
			this.bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomSandBarDock.Guid = new System.Guid("670a7707-1a3c-4523-977e-1085e207b022");
			this.bottomSandBarDock.Location = new System.Drawing.Point(0, 445);
			this.bottomSandBarDock.Manager = this.SandBar;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			this.bottomSandBarDock.Size = new System.Drawing.Size(664, 0);
			this.bottomSandBarDock.TabIndex = 4;
			// 
			// leftSandBarDock
			// 
			this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftSandBarDock.Guid = new System.Guid("1bd6b7f8-8a9e-43d6-9feb-358097828887");
			this.leftSandBarDock.Location = new System.Drawing.Point(0, 51);
			this.leftSandBarDock.Manager = this.SandBar;
			this.leftSandBarDock.Name = "leftSandBarDock";
			this.leftSandBarDock.Size = new System.Drawing.Size(0, 394);
			this.leftSandBarDock.TabIndex = 2;
			// 
			// rightSandBarDock
			// 
			this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightSandBarDock.Guid = new System.Guid("c7419758-dcb0-45c8-b1df-94765d763a0d");
			this.rightSandBarDock.Location = new System.Drawing.Point(664, 51);
			this.rightSandBarDock.Manager = this.SandBar;
			this.rightSandBarDock.Name = "rightSandBarDock";
			this.rightSandBarDock.Size = new System.Drawing.Size(0, 394);
			this.rightSandBarDock.TabIndex = 3;
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.Add(this.menuBar2);
			this.topSandBarDock.Controls.Add(this.toolBar1);
			this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
			this.topSandBarDock.Guid = new System.Guid("2a82fa1d-48c7-49ff-9f46-af46e8cae947");
			this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
			this.topSandBarDock.Manager = this.SandBar;
			this.topSandBarDock.Name = "topSandBarDock";
			this.topSandBarDock.Size = new System.Drawing.Size(664, 51);
			this.topSandBarDock.TabIndex = 5;
			// 
			// menuBar2
			// 
			this.menuBar2.Guid = new System.Guid("0f74a792-849f-49ad-8fef-5ea5228025de");
			this.menuBar2.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																			   this.menuBarItem6,
																			   this.menuBarItem7,
																			   this.menuBarItem8,
																			   this.menuBarItem9,
																			   this.menuBarItem10,
																			   this.ListContextMenu});
			this.menuBar2.Location = new System.Drawing.Point(2, 0);
			this.menuBar2.Name = "menuBar2";
			this.menuBar2.OwnerForm = this;
			this.menuBar2.Size = new System.Drawing.Size(662, 25);
			this.menuBar2.TabIndex = 2;
			this.menuBar2.Visible = false;
			// 
			// menuBarItem6
			// 
			this.menuBarItem6.Text = "&File";
			// 
			// menuBarItem7
			// 
			this.menuBarItem7.Text = "&Edit";
			// 
			// menuBarItem8
			// 
			this.menuBarItem8.Text = "&View";
			// 
			// menuBarItem9
			// 
			this.menuBarItem9.Text = "&Window";
			// 
			// menuBarItem10
			// 
			this.menuBarItem10.Text = "&Help";
			// 
			// ListContextMenu
			// 
			this.ListContextMenu.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																					 this.mnuErrorDetail});
			this.ListContextMenu.Text = "menuButtonItem1";
			// 
			// mnuErrorDetail
			// 
			this.mnuErrorDetail.Text = "Show Details";
			this.mnuErrorDetail.Activate += new System.EventHandler(this.lstErrorLog_DoubleClick);
			// 
			// toolBar1
			// 
			this.toolBar1.DockLine = 1;
			this.toolBar1.Guid = new System.Guid("629164c1-bbd8-4eb2-86bd-562940fddb1c");
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																			  this.tbViewErrorLog,
																			  this.tbViewDetail});
			this.toolBar1.Location = new System.Drawing.Point(2, 25);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Size = new System.Drawing.Size(314, 26);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.Text = "toolBar1";
			// 
			// tbViewErrorLog
			// 
			this.tbViewErrorLog.Image = ((System.Drawing.Image)(resources.GetObject("tbViewErrorLog.Image")));
			this.tbViewErrorLog.Text = "View Error Log as Text";
			this.tbViewErrorLog.Activate += new System.EventHandler(this.tbViewErrorLog_Activate);
			// 
			// tbViewDetail
			// 
			this.tbViewDetail.Image = ((System.Drawing.Image)(resources.GetObject("tbViewDetail.Image")));
			this.tbViewDetail.Text = "View Detail Log as Text";
			this.tbViewDetail.Activate += new System.EventHandler(this.tbViewDetail_Activate);
			// 
			// colTime
			// 
			this.colTime.Format = "";
			this.colTime.FormatInfo = null;
			this.colTime.HeaderText = "Time";
			this.colTime.MappingName = "Time";
			this.colTime.NullText = "";
			this.colTime.Width = 115;
			// 
			// colSite
			// 
			this.colSite.Format = "";
			this.colSite.FormatInfo = null;
			this.colSite.HeaderText = "Site";
			this.colSite.MappingName = "SiteName";
			this.colSite.Width = 160;
			// 
			// colSeconds
			// 
			this.colSeconds.Format = "f3";
			this.colSeconds.FormatInfo = null;
			this.colSeconds.HeaderText = "Seconds";
			this.colSeconds.MappingName = "Secs";
			this.colSeconds.Width = 55;
			// 
			// colType
			// 
			this.colType.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.colType.Format = "";
			this.colType.FormatInfo = null;
			this.colType.HeaderText = "Type";
			this.colType.MappingName = "type";
			this.colType.Width = 65;
			// 
			// colMessage
			// 
			this.colMessage.Format = "";
			this.colMessage.FormatInfo = null;
			this.colMessage.HeaderText = "Message";
			this.colMessage.MappingName = "Message";
			this.colMessage.NullText = "";
			this.colMessage.Width = 400;
			// 
			// menuBar1
			// 
			this.menuBar1.Guid = new System.Guid("1b289eb8-f3b3-456b-852f-ed6ad1aa7d87");
			this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
																			  this.menuBarItem1,
																			  this.menuBarItem2,
																			  this.menuBarItem3,
																			  this.menuBarItem4,
																			  this.menuBarItem5});
			this.menuBar1.Location = new System.Drawing.Point(2, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.OwnerForm = this;
			this.menuBar1.Size = new System.Drawing.Size(662, 25);
			this.menuBar1.TabIndex = 2;
			// 
			// menuBarItem1
			// 
			this.menuBarItem1.Text = "&File";
			// 
			// menuBarItem2
			// 
			this.menuBarItem2.Text = "&Edit";
			// 
			// menuBarItem3
			// 
			this.menuBarItem3.Text = "&View";
			// 
			// menuBarItem4
			// 
			this.menuBarItem4.Text = "&Window";
			// 
			// menuBarItem5
			// 
			this.menuBarItem5.Text = "&Help";
			// 
			// LogViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(664, 445);
			this.Controls.Add(this.LogTab);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.oHelp.SetHelpKeyword(this, "_13o14jn4d.htm");
			this.oHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LogViewer";
			this.oHelp.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Web Monitor Log Viewer";
			this.Load += new System.EventHandler(this.LogViewer_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LogViewer_Closing);
			this.LogTab.ResumeLayout(false);
			this.pagErrorLog.ResumeLayout(false);
			this.pagDetail.ResumeLayout(false);
			this.topSandBarDock.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Force false returns at once when a table is cached, so switching tabs doesn't reread the
		/// file; Force true always reparses and rebuilds every list row.
		/// </summary>
		void LoadErrorLog(bool Force)
		{
			if (dtErrors != null && !Force)
				return;

			// Clearing before parsing leaves the list empty, not stale, when the parse yields null
			// or no rows.
			lstErrorLog.Items.Clear();

			dtErrors = WebMonitorLogParser.ParseErrorLog( SiteList.Config.LogFile );
			if (dtErrors == null)
			{
				lblErrorLogCount.Text = "No entries";
				return;
			}
			if (dtErrors.Rows.Count == 0)
			{
				lblErrorLogCount.Text = "No entries";
				return;
			}

			this.lblErrorLogCount.Text = dtErrors.Rows.Count.ToString() + " entries";

			// *** Create the data view and bind it up (sort descending order)
			DataView dvErrors = new DataView(dtErrors);			
			// The view orders rows newest first without reordering dtErrors itself.
			dvErrors.Sort = "time DESC";

			this.Cursor = Cursors.WaitCursor;

			// BeginUpdate holds off repainting while rows are added; the EndUpdate after the loop
			// resumes it.
			lstErrorLog.BeginUpdate();
			lstErrorLog.Items.Clear();

			DataColumn colTime = dtErrors.Columns["Time"];
			DataColumn colType = dtErrors.Columns["Type"];
			DataColumn colMessage = dtErrors.Columns["Message"];
			DataColumn colSite = dtErrors.Columns["SiteName"];

			bool fAlt=false;
			foreach(DataRowView drv in dvErrors)
			{
				DataRow dr = drv.Row;
				// Date and time use the current culture's short formats; the time is lowercased,
				// so a "PM" suffix shows as "pm".
				string lcTime = ((DateTime) dr[colTime]).ToShortDateString() + " " + ((DateTime) dr[colTime]).ToShortTimeString().ToLower();
				
				// Starts at 1, so any Type other than the three below gets the same icon as
				// "Failed".
				int nImage = 1;				
				switch( (string) dr[colType] )
				{
					case "Success":
						nImage = 0;
						break;
					case "Failed":
						nImage = 1;
						break;
					case "SiteBackUp":
						nImage = 2;
						break;
				}

				// Carriage returns become " | " and line feeds are dropped, so "a\r\nb" shows as
				// "a | b" on one row.
				string lcMessage = ( (string) dr[colMessage]).Replace("\r"," | ");
				lcMessage = lcMessage.Replace("\n","");

				ListViewItem lvi = new ListViewItem( 
					new string[] { " " + lcTime, (string) dr[colSite] , lcMessage },				
					nImage );
				// The source row rides along in Tag; lstErrorLog_DoubleClick reads it back to
				// build the preview.
				lvi.Tag = dr;
				
				// Every second row, starting with the second, gets the Info colors for banding.
				if (fAlt)
				{				
					lvi.ForeColor = SystemColors.InfoText;
					lvi.BackColor = SystemColors.Info;
				}

				fAlt = !fAlt;
				lstErrorLog.Items.Add(lvi); 
			}//foreach
			lstErrorLog.EndUpdate();
			this.Cursor = Cursors.Default;

		}

		/// <summary>
		/// Uses the first selected item of lstErrorLog and returns quietly if nothing is selected
		/// or its Tag isn't a DataRow.
		/// </summary>
		private void lstErrorLog_DoubleClick(object sender, System.EventArgs e)
		{
			if (lstErrorLog.SelectedItems.Count < 1)
				return;

			ListViewItem lvi = lstErrorLog.SelectedItems[0];
			DataRow dr = lvi.Tag as DataRow;
			if (dr == null)
				return;
			
			// Creates or re-creates the browser window when there is none or the earlier one is no
			// longer alive.
			if (IE == null || !IE.IsAlive())
				LoadIe();
			
			string  lcMessage = dr["Message"] as string;
			if (lcMessage != null)
				lcMessage = wwUtils.DisplayMemoEncoded(lcMessage);

			string lcLastResponse = wwUtils.DisplayMemoEncoded(dr["LastResponseText"] as string);
			if (lcMessage != null)
				lcMessage = wwUtils.DisplayMemo(lcMessage);

			// Each field is HTML-encoded before going into the page, so markup in log text shows
			// literally.
			string lcTimeStamp = System.Net.WebUtility.HtmlEncode(((DateTime) dr["Time"]).ToString().ToLower());
			string lcType = System.Net.WebUtility.HtmlEncode((string) dr["Type"]);
			string lcSite = System.Net.WebUtility.HtmlEncode((string) dr["SiteName"]);
			string lcSearch = System.Net.WebUtility.HtmlEncode(dr["SearchFor"] as string);

			// Paths are built from the process's current directory; LogViewer_Closing deletes the
			// same names by relative path.
			StreamWriter oWrite = new StreamWriter( Directory.GetCurrentDirectory() + "\\__preview.htm" );
			oWrite.Write(
@"<html>
<head>
<title>Error: " + lcSite + @"</title>
<style>
H1 { font-size:16pt;font-weight: bold; height:30px; color: darkblue;BACKGROUND-COLOR: #eeeeee; 
        TEXT-ALIGN: center;padding-bottom:3px;margin-top:6px;margin-bottom:0px;}
BODY,TD { font-family:Verdana;font-size:10pt }
B	{ color: darkred; }
HR { color:darkblue; height: 1px; border-width:1px;}
</style>
</head>");

			// Placeholders: {0} site, {1} time stamp, {2} message, {3} full response inside pre,
			// {4} expected search text.
			oWrite.Write( 
				string.Format(
@"<body>
<h1>Error: {0}</h1>
<hr>
<table width='99%'><tr><td>
<b style='color:Red'>" + lcType + @"</b>
</td><td align='right'><small>Time Stamp: {1} </small></td></tr></table>          
<p>
<b>Error Message:</b>
<hr>
{2}
<p>
<b>Expected as part of the Response:</b>
<hr>
{4}
<p>
<b>Full Html Response:</b> &nbsp;<small><a href='__preview2.htm'>View as Html</a></small>
<hr>
<pre>{3}</pre>
</body>
</html>",
				lcSite, 
				lcTimeStamp,
				lcMessage,
				lcLastResponse,
				lcSearch )	);


			oWrite.Close();

			// The raw response is written unencoded, so the "View as Html" link on the first page
			// renders it as a page.
			oWrite = new StreamWriter( Directory.GetCurrentDirectory() + "\\__preview2.htm" );
			oWrite.Write(dr["LastResponseText"]);
			oWrite.Close();
		
			IE.Show();
			IE.Navigate( Directory.GetCurrentDirectory() + "\\__preview.htm");
		}


		/// <summary>
		/// Same caching rule as LoadErrorLog; rows sort by time descending, then SiteName, and
		/// carry a Seconds column but no Tag.
		/// </summary>
		void LoadDetailLog(bool Force)
		{
			if (dtDetails != null && !Force)
				return;
			
			dtDetails = WebMonitorLogParser.ParseDetailLog( SiteList.Config.DetailLogFile );
			// Only a null table counts as "No entries"; an empty table shows "0 entries" and an
			// empty list.
			if (dtDetails == null)
			{
				lblDetailLogCount.Text="No entries";
				lstDetailLog.Items.Clear();
				return;
			}
			lblDetailLogCount.Text = dtDetails.Rows.Count.ToString() + " entries";

			// *** Create the data view and bind it up (sort descending order)          
			DataView dvDetails = new DataView(this.dtDetails,"","time DESC,SiteName", DataViewRowState.CurrentRows);

			this.Cursor = Cursors.WaitCursor;
			lstDetailLog.BeginUpdate();
			lstDetailLog.Items.Clear();

			DataColumn colTime = dtDetails.Columns["Time"];
			DataColumn colType = dtDetails.Columns["Type"];
			DataColumn colSecs = dtDetails.Columns["Secs"];
			DataColumn colMessage = dtDetails.Columns["Message"];
			DataColumn colSite = dtDetails.Columns["SiteName"];

			bool fAlt=false;
			foreach(DataRowView drv in dvDetails)
			{
				DataRow dr = drv.Row;
				string lcTime = ((DateTime) dr[colTime]).ToShortDateString() + " " + ((DateTime) dr[colTime]).ToShortTimeString().ToLower();
						
				// -1 means no icon for Types outside the switch.
				int nImage = -1;				
				switch( (string) dr[colType] )
				{
					case "Success":
						nImage = 0;
						break;
					case "Failure":
						nImage = 1;
						break;
					case "SiteBackUp":
						nImage = 2;
						break;
					case "Generic":						
						nImage = 3;
						break;
				}


				string lcMessage = ( (string) dr[colMessage]).Replace("\r"," | ");

				// A message that began with a carriage return is blanked: "\r\nabc" becomes " |
				// \nabc", which starts with " | ", so the cell is "".
				if (lcMessage.StartsWith(" | "))
					lcMessage = "";
				else
					lcMessage = lcMessage.Replace("\n","");

				
				// Secs is cast to decimal and formatted with three decimals, so 1.5 shows as
				// "1.500".
				ListViewItem lvi = new ListViewItem(
					new string[] { lcTime, (string) dr[colSite], 
									 ((decimal) dr[colSecs]).ToString("f3"),
									 lcMessage 	},

					nImage );
				
				if (fAlt)
				{				
					lvi.BackColor = SystemColors.Info;
					lvi.ForeColor = SystemColors.InfoText;
				}
				fAlt = !fAlt;
				lstDetailLog.Items.Add(lvi); 
			}//foreach
			lstDetailLog.EndUpdate();
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Any tab other than pagDetail loads the error log; both calls do nothing if that log is
		/// already cached.
		/// </summary>
		private void LogTab_Click(object sender, System.EventArgs e)
		{
			TabControl tc = (TabControl) sender;
			if (tc.SelectedTab.Name == "pagDetail")
				LoadDetailLog(false);		
			else 
				LoadErrorLog(false);
		}

		/// <summary>
		/// The detail log is not parsed on open, only when its tab is first clicked.
		/// </summary>
		private void LogViewer_Load(object sender, System.EventArgs e)
		{
			LoadErrorLog(false);
		}

		private void btnRefreshErrorLog_Click(object sender, System.EventArgs e)
		{
			LoadErrorLog(true);
		}

		private void btnRefreshDetailLog_Click(object sender, System.EventArgs e)
		{
			LoadDetailLog(true);
		}

		/// <summary>
		/// Reloads after deleting, even if the delete failed, so the list matches what is on disk.
		/// </summary>
		private void btnClearErrorLog_Click(object sender, System.EventArgs e)
		{
			DeleteLog( this.SiteList.Config.LogFile ,"Error Log");
			LoadErrorLog(true);	
		}

		private void btnClearDetailLog_Click(object sender, System.EventArgs e)
		{
			DeleteLog( this.SiteList.Config.DetailLogFile ,"Detail Log");
			LoadDetailLog(true);
		}

		/// <summary>
		/// A file that doesn't exist is still reported as deleted; a failed delete shows a notice
		/// and skips the success message.
		/// </summary>
		public void DeleteLog(string FileName, string Display)
		{
			if (System.IO.File.Exists(FileName) ) 
			{
				try 
				{
					System.IO.File.Delete(FileName);
				}	
				catch 
				{
					MessageBox.Show("Couldn't delete " + Display + ".\r\n" +
									"Most likely the file is in used.\r\n" +
									"Please retry again later.","Web Monitor",
									MessageBoxButtons.OK,MessageBoxIcon.Information);
					return ;
				}
			}

			MessageBox.Show( Display + " Deleted","Web Monitor",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}

		private void tbViewErrorLog_Activate(object sender, System.EventArgs e)
		{
			try 
			{
				// Any failure to launch Notepad is shown as a message rather than thrown.
				Process.Start( "notepad.exe" ,Directory.GetCurrentDirectory() + "\\" + this.SiteList.Config.LogFile);
			} 
			catch( Exception oEx ) 
			{
				MessageBox.Show("An error occurred trying to view the log file:\r\n" + oEx.Message, "West Wind Web Monitor");
			} 
		}

		private void tbViewDetail_Activate(object sender, System.EventArgs e)
		{
			try 
			{
				Process.Start( "notepad.exe", Directory.GetCurrentDirectory() + "\\" + this.SiteList.Config.DetailLogFile);
			} 
			catch( Exception oEx ) 
			{
				MessageBox.Show("An error occurred trying to view the log file:\r\n" + oEx.Message, "West Wind Web Monitor");
			} 
		}

		private void tbExit_Activate(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// A right-click shows the Show Details menu at the mouse position, relative to the list
		/// that raised the event.
		/// </summary>
		private void lstErrorLog_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Right)
				this.ListContextMenu.Show(sender as Control, new Point(e.X, e.Y) );
		}

		/// <summary>
		/// Keeps an existing IE object if there is one, places it 25 px right and 50 px below the
		/// form at the form's size, and hides its address bar and toolbar.
		/// </summary>
		void LoadIe() 
		{
			if (IE == null)
				IE = new IEAutomation();

			IE.Top = this.Top + 50;
			IE.Left = this.Left + 25;
			IE.Width = this.Width;
			IE.Height = this.Height;
			IE.AddressBar = false;
			IE.Toolbar = false;

			IE.Show();
		}

		/// <summary>
		/// The browser window shared by all previews; null until the first preview.
		/// </summary>
		protected IEAutomation IE = null;


		/// <summary>
		/// Each cleanup has its own try, so a failure while disposing IE (for example, when no
		/// preview was ever opened) still lets the preview files be deleted; errors are ignored.
		/// </summary>
		private void LogViewer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
				IE.Dispose();
				IE = null;
			} 
			catch {}	
		
			try 
			{			
				// *** clean up preview files
				File.Delete( "__preview.htm" );
				File.Delete( "__preview2.htm" );
			} 
			catch {}
		}
	}
}

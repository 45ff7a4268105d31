/*
 * Runs the main window of a site monitor: a tree with one node per monitored site, each holding up
 * to four recent status lines, plus menus, a toolbar, a status bar and an optional tray icon. On
 * Load it loads the site list, builds the tree, starts asynchronous checks and loads add-ins.
 * Check results raised by the site list reach OnWebMonitorMessage, which marshals them with Invoke
 * to UpdateSite on the UI thread. Menu and toolbar items route to ToolClickHandler, which
 * dispatches on the item's text, or on a tag holding the index for add-in items. In tray mode
 * closing only hides the window, and ShutDown unloads add-ins, stops checks and exits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Westwind.WebMonitor;
using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
	/// <summary>
	/// Main form of the Web Monitor that displays the monitored sites.
	/// </summary>
	public class WebMonitorMain : System.Windows.Forms.Form
	{
		#region IDESetup

		// UI Windows Forms Items
		private System.Windows.Forms.TreeView oSiteView;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList oImages;
		private System.Windows.Forms.NotifyIcon oNotifyIcon;
		/// <summary>
		/// Enabled in InitializeComponent with a 5000 ms interval, so its first tick comes five
		/// seconds after the form is built, whether or not it is shown.
		/// </summary>
		private System.Windows.Forms.Timer oSharewareTimer;
		private System.Windows.Forms.StatusBar oStatusbar;
		private System.Windows.Forms.StatusBarPanel Panel1;
		private System.Windows.Forms.StatusBarPanel Panel2;
		private System.Windows.Forms.StatusBarPanel Panel3;


		private TD.SandBar.SandBarManager SandBar;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.MenuBarItem menuItem1;
		private TD.SandBar.MenuButtonItem menuItem10;
		private TD.SandBar.MenuButtonItem menuItem9;
		private TD.SandBar.MenuButtonItem mnuExit;
		private TD.SandBar.MenuBarItem mnuTools;
		private TD.SandBar.MenuButtonItem menuItem25;
		private TD.SandBar.MenuButtonItem menuItem6;
		private TD.SandBar.MenuBarItem menuItem18;
		private TD.SandBar.MenuButtonItem menuItem19;
		private TD.SandBar.MenuButtonItem menuItem20;
		private TD.SandBar.MenuButtonItem menuItem3;
		private TD.SandBar.MenuButtonItem RegisterWebMonitor;
		private TD.SandBar.MenuButtonItem mnuEnterRegCode;
		private TD.SandBar.MenuButtonItem menuItem23;
		private TD.SandBar.ContextMenuBarItem oTreeContextMenu;
		private TD.SandBar.MenuButtonItem menuItem14;
		private TD.SandBar.MenuButtonItem menuItem16;
		private TD.SandBar.MenuButtonItem menuItem17;
		private TD.SandBar.ToolBar tbMain;
		private TD.SandBar.ButtonItem btnNewSite;
		private TD.SandBar.ButtonItem btnEdit;
		private TD.SandBar.ButtonItem btnRemoveSite;
		private TD.SandBar.ButtonItem btnStart;
		private TD.SandBar.ButtonItem btnStop;
		private TD.SandBar.ButtonItem btnConfig;
		private TD.SandBar.MenuBar MainMenu;
		private System.Windows.Forms.ContextMenu oTaskContextMenu;
		private System.Windows.Forms.MenuItem context_ShowWebMonitor;
		private System.Windows.Forms.MenuItem context_HideWebMonitor;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem context_ShutdownWebMonitor;
		private TD.SandBar.MenuButtonItem menuSupport;
		private TD.SandBar.MenuButtonItem mnuCheckSite;
		private TD.SandBar.MenuButtonItem mnuAddins;
        private System.Windows.Forms.HelpProvider oHelp;
		/// <summary>
		/// Created in the Load handler, before SiteListLoad, because LoadSiteView and UpdateSite
		/// assign these fonts to nodes. UpdateSite also uses oListFont to recognise failure and
		/// other entries among a site's status lines.
		/// </summary>
		private System.Drawing.Font oHeaderFont;
		private System.Drawing.Font oListFont;
		private System.Drawing.Font oInactiveFont;
		/// <summary>
		/// Holds the last splash created by the timer, so a new one is only made when none exists
		/// or the last one is no longer visible.
		/// </summary>
		private Splash oSplashForm;
		
        #endregion IDESetup

        #region SiteListSetup
        /// <summary>
        /// Replaced by a fresh list in SiteListLoad; this initial instance only serves until then.
        /// </summary>
        private Westwind.WebMonitor.Components.WebMonitorSiteList m_SiteList = new Westwind.WebMonitor.Components.WebMonitorSiteList();
		public Westwind.WebMonitor.Components.WebMonitorSiteList SiteList
        {
            get { return m_SiteList; }
            set { m_SiteList = value; }
        }
        #endregion SiteListSetup

        /// <summary>
        /// Passed by reference to wwUtils.OpenHelpBuilder from the Help Builder command, and
        /// cleared in Dispose.
        /// </summary>
        private object oHelpBuilder = null;

        #region Menubar/Toolbar

        /// <summary>
        /// Builds every control. Each toolbar button and each menu item except Add-ins sends
        /// Activate to ToolClickHandler, which picks the command by the item's Text, so renaming an
        /// item here changes which command it runs. The status panels are added in the order
        /// Panel1, Panel3, Panel2, so UpdateStatusBar's index 1 is the log panel. The placeholder
        /// panel texts are overwritten by UpdateStatusBar after the first load.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebMonitorMain));
            this.oSiteView = new System.Windows.Forms.TreeView();
            this.oImages = new System.Windows.Forms.ImageList(this.components);
            this.oNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.oTaskContextMenu = new System.Windows.Forms.ContextMenu();
            this.context_ShowWebMonitor = new System.Windows.Forms.MenuItem();
            this.context_HideWebMonitor = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.context_ShutdownWebMonitor = new System.Windows.Forms.MenuItem();
            this.oSharewareTimer = new System.Windows.Forms.Timer(this.components);
            this.oStatusbar = new System.Windows.Forms.StatusBar();
            this.Panel1 = new System.Windows.Forms.StatusBarPanel();
            this.Panel3 = new System.Windows.Forms.StatusBarPanel();
            this.Panel2 = new System.Windows.Forms.StatusBarPanel();
            this.oHelp = new System.Windows.Forms.HelpProvider();
            this.SandBar = new TD.SandBar.SandBarManager();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.MainMenu = new TD.SandBar.MenuBar();
            this.menuItem1 = new TD.SandBar.MenuBarItem();
            this.menuItem10 = new TD.SandBar.MenuButtonItem();
            this.menuItem9 = new TD.SandBar.MenuButtonItem();
            this.mnuExit = new TD.SandBar.MenuButtonItem();
            this.mnuTools = new TD.SandBar.MenuBarItem();
            this.menuItem25 = new TD.SandBar.MenuButtonItem();
            this.mnuAddins = new TD.SandBar.MenuButtonItem();
            this.menuItem6 = new TD.SandBar.MenuButtonItem();
            this.menuItem18 = new TD.SandBar.MenuBarItem();
            this.menuItem19 = new TD.SandBar.MenuButtonItem();
            this.menuItem20 = new TD.SandBar.MenuButtonItem();
            this.menuItem3 = new TD.SandBar.MenuButtonItem();
            this.menuSupport = new TD.SandBar.MenuButtonItem();
            this.RegisterWebMonitor = new TD.SandBar.MenuButtonItem();
            this.mnuEnterRegCode = new TD.SandBar.MenuButtonItem();
            this.menuItem23 = new TD.SandBar.MenuButtonItem();
            this.oTreeContextMenu = new TD.SandBar.ContextMenuBarItem();
            this.menuItem14 = new TD.SandBar.MenuButtonItem();
            this.mnuCheckSite = new TD.SandBar.MenuButtonItem();
            this.menuItem16 = new TD.SandBar.MenuButtonItem();
            this.menuItem17 = new TD.SandBar.MenuButtonItem();
            this.tbMain = new TD.SandBar.ToolBar();
            this.btnNewSite = new TD.SandBar.ButtonItem();
            this.btnEdit = new TD.SandBar.ButtonItem();
            this.btnRemoveSite = new TD.SandBar.ButtonItem();
            this.btnStart = new TD.SandBar.ButtonItem();
            this.btnStop = new TD.SandBar.ButtonItem();
            this.btnConfig = new TD.SandBar.ButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel2)).BeginInit();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // oSiteView
            // 
            this.oSiteView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oSiteView.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.oSiteView.ImageList = this.oImages;
            this.oSiteView.Location = new System.Drawing.Point(0, 51);
            this.oSiteView.Name = "oSiteView";
            this.oSiteView.Size = new System.Drawing.Size(542, 401);
            this.oSiteView.TabIndex = 0;
            this.oSiteView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.oSiteView_KeyDown);
            this.oSiteView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.oSiteView_MouseDown);
            // 
            // oImages
            // 
            this.oImages.ImageSize = new System.Drawing.Size(16, 16);
            this.oImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("oImages.ImageStream")));
            this.oImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // oNotifyIcon
            // 
            this.oNotifyIcon.ContextMenu = this.oTaskContextMenu;
            this.oNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("oNotifyIcon.Icon")));
            this.oNotifyIcon.Text = "Northpoint Web Monitor";
            this.oNotifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.oNotifyIcon_MouseDown);
            // 
            // oTaskContextMenu
            // 
            this.oTaskContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.context_ShowWebMonitor,
            this.context_HideWebMonitor,
            this.menuItem5,
            this.context_ShutdownWebMonitor});
            // 
            // context_ShowWebMonitor
            // 
            this.context_ShowWebMonitor.Index = 0;
            this.context_ShowWebMonitor.Text = "Show Web Monitor Form";
            this.context_ShowWebMonitor.Click += new System.EventHandler(this.menuNotifyShow_Click);
            // 
            // context_HideWebMonitor
            // 
            this.context_HideWebMonitor.Index = 1;
            this.context_HideWebMonitor.Text = "Hide Web Monitor Form";
            this.context_HideWebMonitor.Click += new System.EventHandler(this.menuNotifyHide_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 2;
            this.menuItem5.Text = "-";
            // 
            // context_ShutdownWebMonitor
            // 
            this.context_ShutdownWebMonitor.Index = 3;
            this.context_ShutdownWebMonitor.Text = "Shutdown Web Monitor";
            this.context_ShutdownWebMonitor.Click += new System.EventHandler(this.menuNotifyClose_Click);
            // 
            // oSharewareTimer
            // 
            this.oSharewareTimer.Enabled = true;
            this.oSharewareTimer.Interval = 5000;
            this.oSharewareTimer.Tick += new System.EventHandler(this.oSharewareTimer_Tick);
            // 
            // oStatusbar
            // 
            this.oStatusbar.Location = new System.Drawing.Point(0, 430);
            this.oStatusbar.Name = "oStatusbar";
            this.oStatusbar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.Panel1,
            this.Panel3,
            this.Panel2});
            this.oStatusbar.ShowPanels = true;
            this.oStatusbar.Size = new System.Drawing.Size(542, 22);
            this.oStatusbar.TabIndex = 2;
            // 
            // Panel1
            // 
            this.Panel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.Panel1.Text = " 3 Sites";
            this.Panel1.Width = 188;
            // 
            // Panel3
            // 
            this.Panel3.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.Panel3.Text = "Log: WebMonitorLog.log";
            this.Panel3.Width = 188;
            // 
            // Panel2
            // 
            this.Panel2.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.Panel2.Text = " Monitoring Active";
            this.Panel2.Width = 150;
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
            this.bottomSandBarDock.Location = new System.Drawing.Point(0, 452);
            this.bottomSandBarDock.Manager = this.SandBar;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            this.bottomSandBarDock.Size = new System.Drawing.Size(542, 0);
            this.bottomSandBarDock.TabIndex = 5;
            // 
            // leftSandBarDock
            // 
            this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftSandBarDock.Location = new System.Drawing.Point(0, 51);
            this.leftSandBarDock.Manager = this.SandBar;
            this.leftSandBarDock.Name = "leftSandBarDock";
            this.leftSandBarDock.Size = new System.Drawing.Size(0, 401);
            this.leftSandBarDock.TabIndex = 3;
            // 
            // rightSandBarDock
            // 
            this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSandBarDock.Location = new System.Drawing.Point(542, 51);
            this.rightSandBarDock.Manager = this.SandBar;
            this.rightSandBarDock.Name = "rightSandBarDock";
            this.rightSandBarDock.Size = new System.Drawing.Size(0, 401);
            this.rightSandBarDock.TabIndex = 4;
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.MainMenu);
            this.topSandBarDock.Controls.Add(this.tbMain);
            this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
            this.topSandBarDock.Manager = this.SandBar;
            this.topSandBarDock.Name = "topSandBarDock";
            this.topSandBarDock.Size = new System.Drawing.Size(542, 51);
            this.topSandBarDock.TabIndex = 6;
            // 
            // MainMenu
            // 
            this.MainMenu.Guid = new System.Guid("98584a68-b8c5-43f0-ac73-1cf4b7938bf4");
            this.MainMenu.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItem1,
            this.mnuTools,
            this.menuItem18,
            this.oTreeContextMenu});
            this.MainMenu.Location = new System.Drawing.Point(2, 0);
            this.MainMenu.Name = "MainMenu";
            this.MainMenu.Size = new System.Drawing.Size(540, 25);
            this.MainMenu.TabIndex = 0;
            // 
            // menuItem1
            // 
            this.menuItem1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItem10,
            this.menuItem9,
            this.mnuExit});
            this.menuItem1.Text = "&File";
            // 
            // menuItem10
            // 
            this.menuItem10.Image = ((System.Drawing.Image)(resources.GetObject("menuItem10.Image")));
            this.menuItem10.Text = "Stop Site Checks";
            this.menuItem10.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem9
            // 
            this.menuItem9.Image = ((System.Drawing.Image)(resources.GetObject("menuItem9.Image")));
            this.menuItem9.Text = "Start Site Checks";
            this.menuItem9.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // mnuExit
            // 
            this.mnuExit.BeginGroup = true;
            this.mnuExit.Image = ((System.Drawing.Image)(resources.GetObject("mnuExit.Image")));
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // mnuTools
            // 
            this.mnuTools.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItem25,
            this.mnuAddins,
            this.menuItem6});
            this.mnuTools.Text = "&Tools";
            // 
            // menuItem25
            // 
            this.menuItem25.Image = ((System.Drawing.Image)(resources.GetObject("menuItem25.Image")));
            this.menuItem25.Text = "Log Viewer";
            this.menuItem25.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // mnuAddins
            // 
            this.mnuAddins.Image = ((System.Drawing.Image)(resources.GetObject("mnuAddins.Image")));
            this.mnuAddins.Text = "Add-ins...";
            // 
            // menuItem6
            // 
            this.menuItem6.BeginGroup = true;
            this.menuItem6.Image = ((System.Drawing.Image)(resources.GetObject("menuItem6.Image")));
            this.menuItem6.Text = "Web Monitor Configuration";
            this.menuItem6.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem18
            // 
            this.menuItem18.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItem19,
            this.menuItem20,
            this.menuItem3,
            this.menuSupport,
            this.RegisterWebMonitor,
            this.mnuEnterRegCode,
            this.menuItem23});
            this.menuItem18.Text = "&Help";
            // 
            // menuItem19
            // 
            this.menuItem19.Image = ((System.Drawing.Image)(resources.GetObject("menuItem19.Image")));
            this.menuItem19.Text = "Table of contents";
            this.menuItem19.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem20
            // 
            this.menuItem20.Text = "Index";
            this.menuItem20.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Help Builder";
            this.menuItem3.Visible = false;
            this.menuItem3.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuSupport
            // 
            this.menuSupport.BeginGroup = true;
            this.menuSupport.Image = ((System.Drawing.Image)(resources.GetObject("menuSupport.Image")));
            this.menuSupport.Text = "Web Monitor Support";
            this.menuSupport.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // RegisterWebMonitor
            // 
            this.RegisterWebMonitor.BeginGroup = true;
            this.RegisterWebMonitor.Image = ((System.Drawing.Image)(resources.GetObject("RegisterWebMonitor.Image")));
            this.RegisterWebMonitor.Text = "Register Web Monitor";
            this.RegisterWebMonitor.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // mnuEnterRegCode
            // 
            this.mnuEnterRegCode.Image = ((System.Drawing.Image)(resources.GetObject("mnuEnterRegCode.Image")));
            this.mnuEnterRegCode.Text = "Enter Registration Code";
            this.mnuEnterRegCode.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem23
            // 
            this.menuItem23.BeginGroup = true;
            this.menuItem23.Image = ((System.Drawing.Image)(resources.GetObject("menuItem23.Image")));
            this.menuItem23.Text = "About Web Monitor";
            this.menuItem23.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // oTreeContextMenu
            // 
            this.oTreeContextMenu.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItem14,
            this.mnuCheckSite,
            this.menuItem16,
            this.menuItem17});
            this.oTreeContextMenu.Text = "(oTreeContextMenu)";
            // 
            // menuItem14
            // 
            this.menuItem14.Image = ((System.Drawing.Image)(resources.GetObject("menuItem14.Image")));
            this.menuItem14.Text = "Edit Site";
            this.menuItem14.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // mnuCheckSite
            // 
            this.mnuCheckSite.Image = ((System.Drawing.Image)(resources.GetObject("mnuCheckSite.Image")));
            this.mnuCheckSite.Text = "Check Site now";
            this.mnuCheckSite.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem16
            // 
            this.menuItem16.BeginGroup = true;
            this.menuItem16.Text = "Expand All";
            this.menuItem16.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // menuItem17
            // 
            this.menuItem17.Text = "Collapse All";
            this.menuItem17.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // tbMain
            // 
            this.tbMain.DockLine = 1;
            this.tbMain.Guid = new System.Guid("5998ca32-3581-4ba1-8105-540d716bce9b");
            this.tbMain.ImageList = this.oImages;
            this.tbMain.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.btnNewSite,
            this.btnEdit,
            this.btnRemoveSite,
            this.btnStart,
            this.btnStop,
            this.btnConfig});
            this.tbMain.Location = new System.Drawing.Point(2, 25);
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(456, 26);
            this.tbMain.TabIndex = 1;
            // 
            // btnNewSite
            // 
            this.btnNewSite.Image = ((System.Drawing.Image)(resources.GetObject("btnNewSite.Image")));
            this.btnNewSite.ImageIndex = 12;
            this.btnNewSite.Text = "&New Site";
            this.btnNewSite.ToolTipText = "Create a new site (alt-n)";
            this.btnNewSite.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // btnEdit
            // 
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.Text = "&Edit Site";
            this.btnEdit.ToolTipText = "Edit the currently selected site in the tree (alt-e)";
            this.btnEdit.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // btnRemoveSite
            // 
            this.btnRemoveSite.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveSite.Image")));
            this.btnRemoveSite.Text = "Remove Site";
            this.btnRemoveSite.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // btnStart
            // 
            this.btnStart.BeginGroup = true;
            this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
            this.btnStart.Text = "Start";
            this.btnStart.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // btnStop
            // 
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.Text = "Stop";
            this.btnStop.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // btnConfig
            // 
            this.btnConfig.BeginGroup = true;
            this.btnConfig.Image = ((System.Drawing.Image)(resources.GetObject("btnConfig.Image")));
            this.btnConfig.Text = "Configure";
            this.btnConfig.Activate += new System.EventHandler(this.ToolClickHandler);
            // 
            // WebMonitorMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(542, 452);
            this.Controls.Add(this.oStatusbar);
            this.Controls.Add(this.oSiteView);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.HelpButton = true;
            this.oHelp.SetHelpKeyword(this, "_0TN0I681X.htm");
            this.oHelp.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.oHelp.SetHelpString(this, "");
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "WebMonitorMain";
            this.oHelp.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Northpoint Web Monitor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WebMonitorMain_Closing);
            this.Load += new System.EventHandler(this.WebMonitorMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel2)).EndInit();
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Menubar/Toolbar


		#region Addins

		/// <summary>
		/// Null until the Load handler creates it, and set back to null by ShutDown after
		/// unloading.
		/// </summary>
		public WebMonitorAddins Addins
        {
            get { return m_Addins; }
            set { m_Addins = value; }
        }
        private WebMonitorAddins m_Addins = null;

		#endregion

		/// <summary>
		/// Set on the first Load so later Load events return at once.
		/// </summary>
		bool bLoaded = false;

		void WebMonitorMain_Load(object sender, System.EventArgs e)
		{
			// Mono raises Load again when the ShowInTaskbar change in NotifyShowForm recreates
			// the window; the site list, checks and add-ins are set up once per form.
			if (bLoaded)
				return;
			bLoaded = true;

            // Three faces of the same 8 pt Tahoma: bold marks active sites, italic inactive ones,
            // regular the status lines that UpdateSite must not reuse.
            oHeaderFont = new System.Drawing.Font("Tahoma",8, FontStyle.Bold);
			oListFont = new System.Drawing.Font("Tahoma",8, FontStyle.Regular);
			oInactiveFont = new System.Drawing.Font("Tahoma",8, FontStyle.Italic);
		
			// When already registered, the Enter Registration Code item is disabled.
			if (UnlockKey.Unlocked)
			{
				mnuEnterRegCode.Enabled = false;
			}

			// *** Make sure the form gets updated and drawn right away
			SiteListLoad();
			// SiteListLoad closes the form when the site list fails to load; bShutDown is then set
			// and the rest of setup is skipped.
			if (bShutDown)
				return;
			UpdateStatusBar();
			// Lets the tree and status bar paint before add-in loading, which may take a while.
			Application.DoEvents();

			// *** Load Addins
			Addins = new WebMonitorAddins();
			if (!Addins.LoadAddIns(SiteList,this))
			{
				MessageBox.Show(Addins.ErrorMessage);
			}
			else // *** Loaded Addins - go update the menus
			{
				// Each add-in item is tagged with its position, so with two add-ins the menu holds
				// Addin_0, Addin_1, then Addin_Reload and Addin_Unload; ToolClickHandler maps the
				// number back to Addins[n].
				int Index=0;
				if (Addins.Count == 0)
				{
					mnuAddins.Enabled = false;
				}
				else
				{
					TD.SandBar.MenuButtonItem miAddin = null;
					foreach(WebMonitorAddin Addin in Addins)
					{	
						this.mnuAddins.Items.Add(NewAddinMenuItem(Addin.Description, Index));
						Index++;
					}

					miAddin = new TD.SandBar.MenuButtonItem("Reload Addins");
					miAddin.Tag = "Addin_Reload";
                    miAddin.BeginGroup = true;
					miAddin.Activate +=new System.EventHandler(this.ToolClickHandler);
					this.mnuAddins.Items.Add(miAddin);

					miAddin = new TD.SandBar.MenuButtonItem("Unload Addins");
					miAddin.Tag = "Addin_Unload";
					miAddin.Activate +=new System.EventHandler(this.ToolClickHandler);
					this.mnuAddins.Items.Add(miAddin);
				}
			}

			// A new list gets the help topic opened once the form is set up.
			if (SiteList.IsNewList)
				Help.ShowHelp(this, oHelp.HelpNamespace, "_1i7026rog.htm" );
		}

		/// <summary>
		/// The menu item of the add-in at Index in Addins.
		/// </summary>
		private TD.SandBar.MenuButtonItem NewAddinMenuItem(string Description, int Index)
		{
			TD.SandBar.MenuButtonItem miAddin = new TD.SandBar.MenuButtonItem(Description);
			miAddin.Tag = "Addin_" + Index.ToString();
			miAddin.Activate +=new System.EventHandler(this.ToolClickHandler);
			return miAddin;
		}


		/// <summary>
		/// Replaces SiteList with a freshly loaded list, attaches the message handler, rebuilds the
		/// tree and starts checks, in that order, so results can only arrive once nodes exist to
		/// show them.
		/// </summary>
		public void SiteListLoad()
		{
			SiteList = new Westwind.WebMonitor.Components.WebMonitorSiteList();
			// On load failure the program shuts down, in tray mode too, before the message handler
			// is attached or checks start; the Load handler then stops.
			if (!SiteList.Load(true))
			{
                MessageBox.Show("Couldn't load site configuration");
				bNotifyIcon = false;
				Close();
				return;
			}

            SiteList.WebMonitorMessage +=new WebMonitorSiteList.delWebMonitorMessage(this.OnWebMonitorMessage);		
			LoadSiteView();
			StartSiteChecks();
		}

		/// <summary>
		/// Creates an empty list when none exists, so the call never runs on null.
		/// </summary>
		public void StartSiteChecks()
		{
			if (SiteList == null)
				SiteList = new Westwind.WebMonitor.Components.WebMonitorSiteList();
			SiteList.CheckSitesAsync();
		}
 
		/// <summary>
		/// Called from the site list when a site check reports a result
		/// </summary>
		/// <param name="Site"></param>
		/// <param name="Message"></param>
		/// <param name="Id"></param>
		public void OnWebMonitorMessage( WebMonitorSite Site, string Message, EventMessageId Id)
		{
			// *** Post back to our UI on the UI thread
			WebMonitorSiteList.delWebMonitorMessage dele = new WebMonitorSiteList.delWebMonitorMessage(UpdateSite);
            // Invoke blocks the raising thread until UpdateSite has finished on the UI thread, so
            // results are applied one at a time in the order they are raised.
            Invoke(dele, new object[] { Site, Message, Id } );
		}

		/// <summary>
		/// Rebuilds all top-level nodes from the site array. Each node's Tag is the SiteId, which
		/// UpdateSite, UpdateSiteNode, RemoveSite and the edit commands use to find a site's node.
		/// Null array entries are skipped, so the node count can be lower than the array length.
		/// The result is always true.
		/// </summary>
		public bool LoadSiteView()
		{
			WebMonitorSite[] Sites = SiteList.Sites;

			oSiteView.BeginUpdate();
			oSiteView.Nodes.Clear();

			for(int x=0;x < SiteList.Sites.Length;x++)
			{
				if (SiteList.Sites[x] == null)
					continue;

				TreeNode Node = new TreeNode(Sites[x].SiteName);
								
				Node.Tag = Sites[x].SiteId;
				if (SiteList.Sites[x].Active)
					Node.NodeFont=oHeaderFont;
				else
					Node.NodeFont=oInactiveFont;
								
				oSiteView.Nodes.Add(Node);
			}
				
			oSiteView.EndUpdate();
		
			return true;
		}

		/// <summary>
		/// Finds the site's node by SiteId and sets its icon: pass 0, warning 1, other 3, while a
		/// failure keeps the current icon; an id matching none of these gives 0. A status line is
		/// then added or rewritten at the top of the node's children, which are capped at four. A
		/// site with no node is ignored.
		/// </summary>
		public void UpdateSite(WebMonitorSite Site,string lcStatusText,EventMessageId lnId)
		{
			if (Site == null)
                return;

			string lcSiteId = Site.SiteId;

			oSiteView.BeginUpdate(); 
			int SiteCount = oSiteView.Nodes.Count;
			for(int x=0;x<SiteCount;x++)
			{
				TreeNode Node = oSiteView.Nodes[x];
				if (((string) Node.Tag) == lcSiteId)
				{
					int Image=0;
					
					if (lnId == EventMessageId.WebMonitorPass) 
					{  // Green
						Image=0;
					}

					if (lnId == EventMessageId.WebMonitorWarn)
					{  // Yellow
						Image=1;
					}

					if (lnId == EventMessageId.WebMonitorFail)
					{  // Keep the current image
						Image=Node.ImageIndex;
					}

					if (lnId == EventMessageId.WebMonitorOther)
					{  // Question Mark
						Image=3;
					}
					
					Node.ImageIndex=Image;
					Node.SelectedImageIndex=Image;

					// Pass and warning reuse the newest child node, overwriting its text, so repeated
					// passes don't grow the list; after a failure or other entry they go in as a new
					// child above it.
					if (lnId == EventMessageId.WebMonitorPass || lnId == EventMessageId.WebMonitorWarn)
					{
						// Example: children [fail, pass]; a new pass finds Nodes[0] in oListFont,
						// inserts a line at 0 and rewrites it, giving [pass, fail, pass]. A second
						// pass finds Nodes[0] without oListFont and only rewrites it.
						if (Node.Nodes.Count == 0 || Node.Nodes[0].NodeFont == oListFont)
							Node.Nodes.Insert(0,new TreeNode(lcStatusText));
						// Children only grow by one per call, so dropping index 4 when there are
						// five keeps at most four lines.
						if (Node.Nodes.Count > 4) 
							Node.Nodes.RemoveAt(4);

						Node.Nodes[0].Text=lcStatusText;
						Node.Nodes[0].ImageIndex=Image;
						Node.Nodes[0].SelectedImageIndex=Image;
						break;
					}
					else
					{
						// Image 2 marks the failure line; 99 lies past the images used here, so
						// other entries show no icon.
						TreeNode NewNode = new TreeNode(lcStatusText);
						NewNode.NodeFont = oListFont;
						if (lnId == EventMessageId.WebMonitorFail)
							NewNode.ImageIndex=2;			// Red arrow
						else
							NewNode.ImageIndex=99;			// no image

						// *** Keep only the last 4 entries per site
						Node.Nodes.Insert(0,NewNode);
						if (Node.Nodes.Count > 4) 
							Node.Nodes.RemoveAt(4);

						break;	
					}
				}
			}

			oSiteView.EndUpdate();
		}


		/// <summary>
		/// Disposes the components container, which owns the image list, tray icon and timer
		/// created with it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();

			base.Dispose( disposing );

			if (oHelpBuilder != null)
				oHelpBuilder = null;
		}


		#region Window Setup and Shutdown		
		bool bNotifyIcon = false;
		// constructors
		public WebMonitorMain()
		{
			InitializeComponent();
			Visible = true;
			Application.DoEvents();
		}		
		
		/// <summary>
		/// Tray mode: the form starts hidden and out of the taskbar, and bNotifyIcon makes Closing
		/// hide the window instead of ending the program.
		/// </summary>
		public WebMonitorMain(bool UseNotifyIcon)	
		{
			InitializeComponent();
			
			ShowInTaskbar= false;           
			oNotifyIcon.Visible=true;
			Visible = false;
			bNotifyIcon=true;

			Application.DoEvents();
		}

		/// <summary>
		/// In tray mode a close is cancelled and the form goes back to the tray, unless the session
		/// is ending or bNotifyIcon was cleared by Exit or the tray Shutdown item; those cases run
		/// ShutDown.
		/// </summary>
		private void WebMonitorMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!bNotifyIcon || bWindowsShuttingDown)
			{
				ShutDown();
				return;
			}

			e.Cancel = true;
			NotifyHideForm();	
		}

		bool bWindowsShuttingDown = false;
		bool bShutDown = false;

		/// <summary>
		/// Records that the session is ending, so the Closing that follows shuts down instead of
		/// being cancelled to hide the form.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (bNotifyIcon && m.Msg == (int) Win32.WindowsMessage.WM_QUERYENDSESSION)
				bWindowsShuttingDown = true;
			
			base.WndProc (ref m);
		}


		
		/// <summary>
		/// Order matters: add-ins are unloaded while the site list is still running, then check
		/// threads stop, the tray icon is hidden, and the message loop ends last.
		/// </summary>
		public void ShutDown()
		{
			// Mono's Application.Exit raises Closing on this form again, which calls back here.
			if (bShutDown)
				return;
			bShutDown = true;
			Hide();

			if (Addins != null)
			{
				Addins.UnloadAddins();
				Addins = null;
			}

			SiteList.StopThreads();
			// A tray icon left visible is removed by its finalizer after the message loop is
			// gone, which throws under Mono.
			oNotifyIcon.Visible = false;
			Application.Exit();
		}

		#endregion


		#region Toolbar and ListView Handling


		/// <summary>
		/// Takes the same text dispatch as the SandBar buttons, using the button's text.
		/// </summary>
		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ToolClickHandler(e.Button.Text);
		}
		
		private void oSiteView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click selects the node under the mouse, so the context menu acts on it.
			TreeNode Clicked = oSiteView.GetNodeAt(e.X,e.Y);
			if ( e.Button == MouseButtons.Right && Clicked != null )
				oSiteView.SelectedNode = Clicked;

			TreeNode Node = oSiteView.SelectedNode ;
			if (Node == null)
				return;
				
			// *** Handle Right Mouse Button - Show Context MEnu
			if ( e.Button == MouseButtons.Right )
			{
				// The point is in the tree's client coordinates, as the mouse event gives it, so
				// the menu opens at the click.
				oTreeContextMenu.Show( (Control) sender,new Point(e.X,e.Y) );
			}
		}

		#endregion
		
		#region WebMonitor Handling
		/// <summary>
		/// Finds the site's node by SiteId or appends a new one, then refreshes its text and font
		/// from the site; the status children are left alone.
		/// </summary>
		public void UpdateSiteNode(WebMonitorSite Site)
		{
			TreeNode Node = null;

			// *** If the Site exists update the node
			// *** otherwise add a new one.
			
			if (Site == null)
				return;

			for(int x=0; x<oSiteView.Nodes.Count;x++)
			{
				if ( Site.SiteId == (string) oSiteView.Nodes[x].Tag )
				{
					Node = oSiteView.Nodes[x];
					break;
				}
			}
			
			if (Node == null)
			{
				Node = new TreeNode(Site.SiteName);
				Node.Tag = Site.SiteId;
				oSiteView.Nodes.Add(Node);
			}

			if (Site.Active)
				Node.NodeFont = oHeaderFont;
			else
				Node.NodeFont = oInactiveFont;
			
			Node.Text = Site.SiteName;
		}
		
		#endregion

		#region Timer/Shareware Handling

		/// <summary>
		/// Used as the display timer of the splash screen whne displaying the
		/// logo in Shareware mode and to release memory used at startup.
		/// </summary>
		bool bFirstTimer=true;
		/// <summary>
		/// The first tick reaches this block once, switching the timer to its long interval; later
		/// ticks only act when UnlockKey reports no registration.
		/// </summary>
		private void oSharewareTimer_Tick(object sender, System.EventArgs e)
		{
			// *** First timer triggers at 5 seconds ***
			// *** Later timers trigger every 30 minutes ***
			if (bFirstTimer)
			{
				wwUtils.SetWorkingSet(2000000,500000);

				bFirstTimer=false;
				// 1000 ms × 60 × 30 = 1,800,000 ms between later ticks.
				oSharewareTimer.Interval= (1000*60*30); 	// 30 minutes


				if (!UnlockKey.Unlocked)
				{				
					oSharewareTimer.Enabled=false;
					oSharewareTimer.Dispose();
				}
				return;
			}

			if (!UnlockKey.Unlocked)
			{
				// A new splash is only made when none exists or the last one has been hidden, so
				// ticks don't stack windows.
				if (oSplashForm == null || !oSplashForm.Visible)
				{
					oSplashForm = new Splash();
					oSplashForm.Show();
				}
			}

		}
		#endregion

		#region Status Bar Handling
		/// <summary>
		/// Fills the three panels: site count, log file from the site list's configuration, and
		/// whether checks are stopped according to lStopCheckSiteThread.
		/// </summary>
		private void UpdateStatusBar()
		{
			if (oStatusbar.Panels.Count > 0)
			{
				// The count is of the site nodes, as LoadSiteView skips null entries in the site array.
				oStatusbar.Panels[0].Text= " " + oSiteView.Nodes.Count.ToString() + " sites monitored";
				// Panels[1] is Panel3 in the panel collection, the log panel.
				oStatusbar.Panels[1].Text= " Log File: " + SiteList.Config.LogFile;

				if (SiteList.lStopCheckSiteThread)
				{
					oStatusbar.Panels[2].Text="Site Monitoring disabled";
				}
				else
				{
					oStatusbar.Panels[2].Text="Site Monitoring active";
				}
			}
		}

		private void UpdateStatusBar(string Text)
		{
			oStatusbar.Panels[0].Text = Text;
		}
		#endregion
		
		#region Notify Icon Handling

		private void oNotifyIcon_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// *** Show the form for a left click
			if ( e.Button == MouseButtons.Left )
			{
				NotifyShowForm();
			}
		}

		/// <summary>
		/// Restoring WindowState first brings back a minimized window before it is made visible and
		/// brought to the front.
		/// </summary>
		public void NotifyShowForm()
		{
			ShowInTaskbar= true;
			WindowState = FormWindowState.Normal;
			Visible = true;
			Activate();
		}
		public void NotifyHideForm()
		{
			// The taskbar change is processed before Hide, so the window leaves the taskbar before
			// it disappears.
			ShowInTaskbar = false;			
			Application.DoEvents();
			
			Hide();
			wwUtils.SetWorkingSet(2000000,500000);
		}

		/// <summary>
		/// Clearing the tray flag makes Closing run ShutDown instead of hiding the form again.
		/// </summary>
		private void menuNotifyClose_Click(object sender, System.EventArgs e)
		{
			bNotifyIcon = false;
			Close();
		}

		private void menuNotifyShow_Click(object sender, System.EventArgs e)
		{
			NotifyShowForm();
		}

		private void menuNotifyHide_Click(object sender, System.EventArgs e)
		{
			NotifyHideForm();
		}
		#endregion

		#region Toolbar and Menubar Handling

		#region Menu Shortcuts
		/// <summary>
		/// SandBar buttons dispatch by their text. Menu items with a string Tag are add-in
		/// commands; a non-string Tag does nothing, and an untagged item dispatches by its text.
		/// </summary>
		public void ToolClickHandler(object Sender, EventArgs e)
		{
			if ( Sender is TD.SandBar.ButtonItem )
			{
				ToolClickHandler(((TD.SandBar.ButtonItem) Sender).Text);
				return;
			}
			else if ( Sender is TD.SandBar.MenuButtonItem )
			{
				TD.SandBar.MenuButtonItem ButtonItem = (TD.SandBar.MenuButtonItem) Sender;

				// *** Check for Command vs a text click						
				if (ButtonItem.Tag != null)
				{					
					string CtrlName = ButtonItem.Tag as string;
					if (CtrlName == null)
						return;
					
					// *** Handle Addin commands
					if (CtrlName == "Addin_Reload")
					{
						// Reload rebuilds the add-in collection and the add-in items at the top of
						// the menu, so their position tags match the new collection.
						int OldCount = Addins.Count;
						Addins.UnloadAddins();
						if (!Addins.LoadAddIns(SiteList,this))
							MessageBox.Show(Addins.ErrorMessage);

						for (int x = 0; x < OldCount; x++)
							this.mnuAddins.Items.RemoveAt(0);
						for (int x = 0; x < Addins.Count; x++)
							this.mnuAddins.Items.Insert(x,NewAddinMenuItem(Addins[x].Description, x));
						return;
					}
					else if (CtrlName == "Addin_Unload")
					{
						// The Reload and Unload items are cleared with the rest, so add-ins stay
						// off until the program restarts.
						Addins.UnloadAddins();
						this.mnuAddins.Items.Clear();
						mnuAddins.Enabled = false;
						return;
					}
				
					// *** Individual Addin handlers
					int lnItem = Int32.Parse(CtrlName.Replace("Addin_",""));
					Addins[lnItem].Addin.Activate(this);
					return;
				}
				else
				{
					ToolClickHandler(ButtonItem.Text);					
				}
			}
		}
				

		#endregion


		/// <summary>
		/// Delete on any selected node goes through RemoveSite, which asks for confirmation first.
		/// </summary>
		private void oSiteView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TreeNode Node = oSiteView.SelectedNode;
			if (Node == null) return;
		
			if (e.KeyCode == Keys.Delete)
			{
				RemoveSite();
			}
		}


		public void RemoveSite()
		{
			TreeNode Node = oSiteView.SelectedNode;
			if (Node==null) return;
			
			if (MessageBox.Show( "Are you sure you want to delete the site\r\n" + Node.Text + "?",
								 "Northpoint Web Monitor",MessageBoxButtons.YesNo,
								 MessageBoxIcon.Question) == DialogResult.No)
				return;
						
			// Status children carry no Tag, so with a child selected the site id and the node to
			// remove come from its parent node.
			string lcSiteId = (string) Node.Tag;
			if(lcSiteId == null) 
			{
				Node = Node.Parent;
				lcSiteId = (string) Node.Tag;
				if (lcSiteId == null) 
					return;
			}

			// The site is removed and the list saved before checks restart over the shorter list.
			SiteList.Remove(lcSiteId);
			SiteList.Save();
					
			SiteList.StopThreads();
			SiteList.CheckSitesAsync();
			
			// The site's node is removed last.
			Node.Remove();
		}

				
		// *** Public handler for easy interface and automation
		public void RemoveSiteNode(string Id)
		{

			foreach(TreeNode tNode in oSiteView.Nodes)
			{
				// Site ids are unique, so the loop ends at the removed node and doesn't go on over
				// the changed collection.
				if ((string) tNode.Tag == Id)					
				{
					tNode.Remove();
					break;
				}
			}
			
			// The list is changed, saved and checks restarted even when no node had this id.
			SiteList.Remove(Id);
			SiteList.Save();
					
			SiteList.StopThreads();
			SiteList.CheckSitesAsync();
		}

		/// <summary>
		/// Dispatches on the item text with ampersands removed, so &amp;New Site matches New Site.
		/// Stop and Start match by prefix, covering both the toolbar buttons and the Stop Site
		/// Checks and Start Site Checks menu items. The status bar is refreshed at the end, except
		/// where a branch returns early.
		/// </summary>
		private void ToolClickHandler(string lcText)
		{

			// *** Remove &
			lcText = lcText.Replace("&","");

			// *** File Menu ***
			if (lcText.StartsWith("Stop") )
			{
				SiteList.StopThreads();
			}
			else if (  lcText.StartsWith("Start") )
			{
				SiteList.CheckSitesAsync();			
			}
			else if (lcText == "Exit" || lcText == "E&xit")
			{
				SiteList.StopThreads();
				// Exit ends the program in tray mode too: with the tray flag cleared, Closing shuts
				// down rather than hide the form.
				bNotifyIcon = false;
				Close();
			}

			// *** Site Specific Items
			else if (lcText == "New Site")
			{
				// ShowDialog blocks until the editor closes; a site only exists to add when the
				// editor leaves one in oSelectedSite.
				SiteViewer frmEdit = new SiteViewer(null,SiteList,null);
				frmEdit.Top = Top + 100;
				frmEdit.Left = Left + 50;
				frmEdit.ShowDialog();

				WebMonitorSite Site = frmEdit.oSelectedSite;
				if (Site == null) 
					return;
				
				UpdateSiteNode(Site);
				SiteList.StopThreads();
				SiteList.CheckSitesAsync();
			}
			else if (lcText == "Edit Site")
			{
				TreeNode Node = oSiteView.SelectedNode;
				if (Node == null) 
					return;
				
				// A selected status line has no Tag, so the site id comes from its parent node.
				string lcSiteId = (string) Node.Tag;
				if(lcSiteId == null) 
				{
					lcSiteId = (string) Node.Parent.Tag;
					if (lcSiteId == null) 
						return;
				}
									
				WebMonitorSite curSite = SiteList.GetSite(lcSiteId);
				if (curSite == null) 
					return;
				
				oSiteView.BeginUpdate();
				Node.Expand();
				oSiteView.EndUpdate();

				SiteViewer frmEdit = new SiteViewer(curSite,SiteList,this);
				frmEdit.Top = Top + 100;
				frmEdit.Left = Left + 50;
				// Show is modeless, so UpdateSiteNode below runs as soon as the editor opens, not
				// after the edit is made.
				frmEdit.Show();				
		
                UpdateSiteNode(curSite);
			}
			else if (lcText == "Remove Site")
			{
                RemoveSite();
			}
			else if (lcText == "Check Site now")
			{
				TreeNode Node = oSiteView.SelectedNode;
				if (Node == null) 
					return;
				
				string lcSiteId = (string) Node.Tag;
				if(lcSiteId == null) 
				{
					lcSiteId = (string) Node.Parent.Tag;
					if (lcSiteId == null) 
						return;
				}
				// An id not found in the list leaves nothing to check; otherwise only this site is
				// checked, without restarting the others.
				WebMonitorSite Site = SiteList.GetSite(lcSiteId);
				
				if (Site != null)
				{	
					Site.CheckSiteAsync();
				}
			}
			else if (lcText == "Expand All")
			{
				oSiteView.BeginUpdate();
				oSiteView.ExpandAll();
				oSiteView.SelectedNode = oSiteView.SelectedNode;
				oSiteView.EndUpdate();				
			}
			else if ( lcText == "Collapse All")
			{
				oSiteView.BeginUpdate();
				oSiteView.CollapseAll();
				oSiteView.EndUpdate();
			}
			else if (lcText == "Configure" || lcText == "Web Monitor Configuration" )
			{
				ConfigViewer frmConfig = new ConfigViewer(SiteList);
				frmConfig.Show();
			}
			else if (lcText == "Log Viewer" )
			{
				LogViewer frmLogger = new LogViewer(this.SiteList);
				frmLogger.Show();
			}
			else if (lcText == "About Web Monitor")
			{
				Splash oSplash = new Splash();
				// The About splash gets a timeout of 7, unlike the timer's splash, which keeps its
				// default.
				oSplash.Timeout = 7;
				oSplash.Show();
			}
			// *** Help Options ***
			else if (lcText == "Table of contents")
				Help.ShowHelp(this, "webmonitor.chm", HelpNavigator.TableOfContents );
			else if (lcText == "Index")
				Help.ShowHelp(this, "webmonitor.chm", HelpNavigator.KeywordIndex );
			else if (lcText == "Search")
				Help.ShowHelp(this, "webmonitor.chm", HelpNavigator.Find );
			else if (lcText == "Help Builder")
				wwUtils.OpenHelpBuilder(ref oHelpBuilder, oHelp.GetHelpKeyword(this) );
			else if (lcText == "Web Monitor Support")
				wwUtils.GoUrl("http://www.northpoint.example/wwThreads/default.asp?Forum=Northpoint+Web+Monitor");
			else if (lcText == "Register Web Monitor")
				wwUtils.GoUrl("http://www.northpoint.example/wwStore/item.aspx?sku=WEBMON_SERV");
			else if (lcText.StartsWith("Enter Registration") )
				UnlockKey.ShowRegForm("Web Monitor");			
			else
			{
				MessageBox.Show("Feature not implemented yet");
			}
			UpdateStatusBar();
		}
		#endregion

	}
}

/*
 * Covers the site list and the forms built on it, each test starting in its own temp folder so the
 * list file is new. The first test runs the list's add, update, lookup, remove, save and load
 * rules against real files. The others save a list and then open WebMonitorMain, its tray variant,
 * the log viewer, the configuration dialog or the site editor. They drive these through private
 * fields and _Click handlers reached by reflection, and read results off the controls or off a
 * second list loaded from disk. Each Show is followed by Application.DoEvents so the form's load
 * code runs. Forms that start checks are shut through CloseMain, which stops the threads first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Westwind.WebMonitor;
using Westwind.WebMonitor.Components;
using Xunit;

namespace WebMonitor.Tests
{
	public class SiteListAndFormsTests : InTempFolder
	{
		/// <summary>
		/// The site is made inactive; the save test reads Active back as false from the file.
		/// </summary>
		private static WebMonitorSite NewSite(WebMonitorConfig Config, string Name)
		{
			WebMonitorSite Site = new WebMonitorSite(Config);
			Site.SiteName = Name;
			Site.Active = false;
			return Site;
		}

		private static object Field(object Instance, string Name)
		{
			// Matches public or private instance fields, so controls the designer keeps as private
			// fields can be read by name.
			return Instance.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Instance);
		}

		private static void Click(Form Form, string Button)
		{
			// Calls the Name_Click handler directly with a null sender and empty args, without
			// needing the button visible or focused.
			Form.GetType().GetMethod(Button + "_Click", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Form, new object[] { null, EventArgs.Empty });
		}

		[Fact]
		public void SiteListSavesLoadsAndKeepsItsRules()
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			// With no file yet, Load(true) succeeds and marks the list as new. After two additions
			// the count is 3, so the starting list holds one site.
			Assert.True(List.Load(true));
			Assert.True(List.IsNewList);
			List.Config.MailServer = "mail.example.test";
			List.Config.Recipients = "ops@example.test";
			WebMonitorSite Second = NewSite(List.Config, "Second");
			// A new site takes Config.Recipients as its address when constructed, and the copy
			// loaded later still has it.
			Assert.Equal("ops@example.test", Second.EmailAddress);
			List.Add(Second);
			WebMonitorSite Third = NewSite(List.Config, "Third");
			// UpdateSite adds a site not yet in the list and, called again with the same site,
			// does not add it twice: the count is default + Second + Third = 3.
			List.UpdateSite(Third);
			Third.Url = "http://127.0.0.1/changed";
			List.UpdateSite(Third);
			Assert.Equal(3, List.Count);
			// Name lookup ignores case; an unknown name gives null.
			Assert.Same(Second, List.GetSiteByName("SECOND"));
			Assert.Null(List.GetSiteByName("none"));

			// Remove by SiteId reports whether a site was found, so a second call with the same id
			// gives false.
			Assert.True(List.Remove(Second.SiteId));
			Assert.False(List.Remove(Second.SiteId));
			Assert.Equal(2, List.Count);
			// Removal keeps order: Third moves from index 2 to index 1.
			Assert.Same(Third, List[1]);
			string FileName = List.FileName;
			List.FileName = Path.Combine(Folder, "missing", "sites.xml");
			// Saving into a folder that does not exist returns false instead of throwing.
			Assert.False(List.Save());
			List.FileName = FileName;
			Assert.True(List.Save());

			WebMonitorSiteList Loaded = new WebMonitorSiteList();
			Assert.True(Loaded.Load(false));
			Assert.False(Loaded.IsNewList);
			Assert.Equal("mail.example.test", Loaded.Config.MailServer);
			Assert.Equal(2, Loaded.Count);
			// Besides the int indexer, the list can be indexed by SiteId.
			WebMonitorSite Read = Loaded[Third.SiteId];
			Assert.Equal("Third", Read.SiteName);
			Assert.Equal("http://127.0.0.1/changed", Read.Url);
			Assert.False(Read.Active);
			Assert.Equal("ops@example.test", Read.EmailAddress);

			// Load(false) returns false both for a cut-off file and for a missing one.
			File.WriteAllText(Loaded.FileName, "<WebMonitor><Sites>");
			Assert.False(Loaded.Load(false));
			File.Delete(Loaded.FileName);
			Assert.False(Loaded.Load(false));
		}

		private WebMonitorMain StartMain(params string[] Names)
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Load(true);
			// Replaces the default site with exactly the named ones, so tree node indexes follow
			// the order of Names.
			List.Sites = new WebMonitorSite[0];
			foreach (string Name in Names)
				List.Add(NewSite(List.Config, Name));
			List.Save();

			// The form reads the saved file from the current folder; showing it and pumping
			// messages runs its load code.
			WebMonitorMain Main = new WebMonitorMain();
			Main.Show();
			Application.DoEvents();
			return Main;
		}

		/// <summary>
		/// Starts the tray window on a saved list with one site.
		/// </summary>
		private WebMonitorMain StartTrayMain()
		{
			// A normal main form is opened and closed first to save a one-site list; then the tray
			// variant (constructor argument true) is shown on it.
			CloseMain(StartMain("One"));
			WebMonitorMain Main = new WebMonitorMain(true);
			Main.Show();
			Application.DoEvents();
			return Main;
		}

		private static bool TrayIconVisible(WebMonitorMain Main)
		{
			return ((NotifyIcon) Field(Main, "oNotifyIcon")).Visible;
		}

		private static void CloseMain(WebMonitorMain Main)
		{
			// Hide and Dispose are used instead of Close, because in tray mode Close only hides
			// and leaves the checks running.
			Main.SiteList.StopThreads();
			Main.Hide();
			Main.Dispose();
		}

		[Fact]
		public void MainFormShowsTheSitesFromTheFile()
		{
			WebMonitorMain Main = StartMain("One", "Two");
			TreeView Tree = (TreeView) Field(Main, "oSiteView");
			Assert.Equal(2, Tree.Nodes.Count);
			Assert.Equal("Two", Tree.Nodes[1].Text);
			// Each node keeps its site's SiteId in Tag; RemoveSiteNode takes that id and removes
			// both the node and the list entry.
			Assert.Equal(Main.SiteList.Sites[1].SiteId, Tree.Nodes[1].Tag);
			Assert.False(Main.SiteList.lStopCheckSiteThread);
			Main.RemoveSiteNode(Main.SiteList.Sites[0].SiteId);
			Assert.Equal("Two", Tree.Nodes[0].Text);
			Assert.Equal(1, Main.SiteList.Count);

			// Closing the normal form sets lStopCheckSiteThread and leaves Addins null.
			Main.Close();
			Assert.True(Main.SiteList.lStopCheckSiteThread);
			Assert.Null(Main.Addins);
		}

		[Fact]
		public void TreeContextMenuPopsUpAndExpandsAndCollapses()
		{
			WebMonitorMain Main = StartMain("One", "Two");
			TreeView Tree = (TreeView) Field(Main, "oSiteView");
			// UpdateSite adds a child node holding the message text, newest first: after "down"
			// then "up", "up" is at index 0 and "down" at index 1.
			Main.UpdateSite(Main.SiteList.Sites[0], "down", EventMessageId.WebMonitorFail);
			Assert.Equal("down", Tree.Nodes[0].Nodes[0].Text);
			Main.UpdateSite(Main.SiteList.Sites[0], "up", EventMessageId.WebMonitorPass);
			Assert.Equal("up", Tree.Nodes[0].Nodes[0].Text);
			Assert.Equal("down", Tree.Nodes[0].Nodes[1].Text);

			Tree.SelectedNode = Tree.Nodes[0];
			System.Drawing.Rectangle Bounds = Tree.Nodes[1].Bounds;
			// The right-click handler is invoked directly at a point 2 pixels inside the second
			// node. It must select the node under the mouse instead of the first one and pop up
			// the context menu.
			typeof(WebMonitorMain).GetMethod("oSiteView_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Main, new object[] { Tree, new MouseEventArgs(MouseButtons.Right, 1, Bounds.X + 2, Bounds.Y + 2, 0) });
			Application.DoEvents();
			TD.SandBar.ContextMenuBarItem Menu = (TD.SandBar.ContextMenuBarItem) Field(Main, "oTreeContextMenu");
			Assert.True(Menu.DropDown.Visible);
			Assert.Same(Tree.Nodes[1], Tree.SelectedNode);
			// Items 3 and 4 are checked by their effect on the first node, which has children,
			// while the second node is the selected one.
			Menu.Items[3].PerformClick();
			Assert.True(Tree.Nodes[0].IsExpanded);
			Menu.Items[4].PerformClick();
			Assert.False(Tree.Nodes[0].IsExpanded);
			CloseMain(Main);
		}

		[Fact]
		public void TrayWindowHidesOnCloseAndShutsDownFromItsMenu()
		{
			WebMonitorMain Main = StartTrayMain();
			WebMonitorSiteList List = Main.SiteList;
			// Showing the window from the tray menu must keep the same list object, not a reloaded
			// one.
			Click(Main, "menuNotifyShow");
			Application.DoEvents();
			Assert.True(Main.Visible);
			Assert.Same(List, Main.SiteList);
			// In tray mode Close only hides the window and the checks go on; menuNotifyClose is
			// what stops them and hides the tray icon.
			Main.Close();
			Assert.False(Main.Visible);
			Assert.False(List.lStopCheckSiteThread);

			Click(Main, "menuNotifyClose");
			Assert.True(List.lStopCheckSiteThread);
			Assert.False(TrayIconVisible(Main));
		}

		[Fact]
		public void TrayWindowShutsDownOnExitAndOnASiteFileThatFailsToLoad()
		{
			WebMonitorMain Main = StartTrayMain();
			((TD.SandBar.MenuButtonItem) Field(Main, "mnuExit")).PerformClick();
			Assert.False(TrayIconVisible(Main));

			// With a cut-off list file, showing a new tray form gives one message box with the
			// load error, loads no add-ins and leaves no tray icon.
			File.WriteAllText(Main.SiteList.FileName, "<WebMonitor><Sites>");
			Main = new WebMonitorMain(true);
			Assert.Equal("Couldn't load site configuration\n", AnswerMessageBoxes(() => Main.Show()));
			Assert.Null(Main.Addins);
			Assert.False(TrayIconVisible(Main));
		}

		[Fact]
		public void SplashClosesAfterItsTimeout()
		{
			Splash About = new Splash();
			// With Timeout set to 1 the splash hides itself; WaitFor fails the test if it is still
			// visible after 20 seconds.
			About.Timeout = 1;
			About.Show();
			WaitFor(() => !About.Visible);
		}

		[Fact]
		public void LogViewerListsBothLogs()
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Load(true);
			// A port with no listener makes the check fail, which yields one error-log entry and
			// one detail-log entry.
			List.Sites[0].Url = "http://127.0.0.1:" + FreePort() + "/";
			CheckOnce(List.Sites[0]);

			LogViewer Viewer = new LogViewer(List);
			Viewer.Show();
			Application.DoEvents();
			// The error list is filled when the viewer is shown; the detail list is filled after
			// its refresh handler runs, and its fourth column must not be empty.
			Assert.Single(((ListView) Field(Viewer, "lstErrorLog")).Items);
			Click(Viewer, "btnRefreshDetailLog");
			ListView Details = (ListView) Field(Viewer, "lstDetailLog");
			Assert.Single(Details.Items);
			Assert.NotEqual("", Details.Items[0].SubItems[3].Text);
			Viewer.Dispose();
		}

		[Fact]
		public void ConfigurationDialogBindsAndOkSaves()
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Load(true);
			ConfigViewer Viewer = new ConfigViewer(List);
			Viewer.Show();
			Application.DoEvents();

			TextBox MailServer = (TextBox) Field(Viewer, "txtMailServer");
			MailServer.Text = "smtp.example.test";
			TextBox Recipients = (TextBox) Field(Viewer, "txtRecipients");
			Recipients.Text = "a@example.test";
			// WriteValue pushes the typed text into the bound config properties at once, without
			// waiting for focus to leave the box.
			foreach (Binding Binding in MailServer.DataBindings) Binding.WriteValue();
			foreach (Binding Binding in Recipients.DataBindings) Binding.WriteValue();
			Assert.Equal("smtp.example.test", List.Config.MailServer);

			// The handler copies Recipients into the site's EmailAddress, checked on the list's
			// only site.
			Click(Viewer, "cmdSitesEmailUpdate");
			Assert.Equal("a@example.test", List.Sites[0].EmailAddress);
			// Ok saves the list to the file, as the list loaded afterwards from disk shows.
			Click(Viewer, "cmdOk");

			WebMonitorSiteList Loaded = new WebMonitorSiteList();
			Loaded.Load(false);
			Assert.Equal("smtp.example.test", Loaded.Config.MailServer);
			Assert.Equal(WebMonitorAutoLaunchMode.None, Loaded.Config.LaunchOnStartup);
			Assert.Equal("a@example.test", Loaded.Sites[0].EmailAddress);

			// The Run key is missing here, as it is out of reach for a user without the rights.
			Viewer = new ConfigViewer(Loaded);
			Viewer.Show();
			Application.DoEvents();
			((RadioButton) Field(Viewer, "radLaunchTaskbar")).Checked = true;
			// Choosing launch from the taskbar and pressing Ok gives a box saying the setting
			// couldn't be set, and the saved LaunchOnStartup stays None.
			Assert.Contains("couldn't be set", AnswerMessageBoxes(() => Click(Viewer, "cmdOk")));
			Loaded.Load(false);
			Assert.Equal(WebMonitorAutoLaunchMode.None, Loaded.Config.LaunchOnStartup);
		}

		[Fact]
		public void WebSitesWithoutIisAreNoneWithAnError()
		{
			VirtualDirectory Virtual = new VirtualDirectory();
			// GetWebSites reports the failure as null plus ErrorMessage instead of throwing.
			Assert.Null(Virtual.GetWebSites());
			Assert.Equal("Couldn't access root node", Virtual.ErrorMessage);
		}

		[Fact]
		public void SiteEditorAddsEditsAndCancels()
		{
			WebMonitorMain Main = StartMain("One");
			TreeView Tree = (TreeView) Field(Main, "oSiteView");

			// A null site opens the editor for a new site; Cancel leaves oSelectedSite null and
			// the list unchanged.
			SiteViewer Cancelled = new SiteViewer(null, Main.SiteList, null);
			Cancelled.Show();
			Click(Cancelled, "cmdCancel");
			Assert.Null(Cancelled.oSelectedSite);
			Assert.Equal(1, Main.SiteList.Count);

			SiteViewer NewSite = new SiteViewer(null, Main.SiteList, null);
			NewSite.Show();
			Application.DoEvents();
			((TextBox) NewSite.Controls["txtSiteName"]).Text = "Added";
			((TextBox) NewSite.Controls["txtFrequency"]).Text = "120";
			// Save adds the new site with the typed name and the frequency parsed to 120.
			// Controls[name] searches only the form's direct children, so these text boxes must
			// sit on the form itself.
			Click(NewSite, "cmdSave");
			Assert.Equal("Added", NewSite.oSelectedSite.SiteName);
			Assert.Equal(120, NewSite.oSelectedSite.Frequency);
			Assert.Equal(2, Main.SiteList.Count);

			WebMonitorSite First = Main.SiteList.Sites[0];
			// Passing Main lets the editor rename the site's tree node on save, and the list file
			// is saved too, as the reload below shows.
			SiteViewer Edit = new SiteViewer(First, Main.SiteList, Main);
			Edit.Show();
			Application.DoEvents();
			((TextBox) Edit.Controls["txtSiteName"]).Text = "Renamed";
			((TextBox) Edit.Controls["txtUrl"]).Text = "http://127.0.0.1/new";
			Click(Edit, "cmdSave");
			Assert.Equal("http://127.0.0.1/new", First.Url);
			Assert.Equal("Renamed", Tree.Nodes[0].Text);

			WebMonitorSiteList Loaded = new WebMonitorSiteList();
			Loaded.Load(false);
			Assert.Equal("Renamed", Loaded.Sites[0].SiteName);
			Assert.Equal("Added", Loaded.Sites[1].SiteName);
			CloseMain(Main);
		}
	}
}

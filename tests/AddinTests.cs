/*
 * Checks the add-in plumbing from both ends. RecordingAddin is copied as a DLL into addins/, and
 * once the monitor loads it, it appends one line per callback to addin-calls.txt, which the tests
 * read back through Calls and Count. AddinTests saves a site list that points at a local
 * TestWebServer. It then drives loading, activation, reload and unload, either through
 * WebMonitorAddins directly or through the main form's Addins menu. The last two tests cover the
 * help-program side: AddinExecution runs a named method of a type in an assembly file, and the
 * wrapper classes forward reads, writes and calls to the plain objects EditorForm and HelpServer.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Westwind.WebMonitor;
using Westwind.WebMonitor.Components;
using Westwind.wwHelp;
using Westwind.wwReflection;
using Xunit;

namespace WebMonitor.Tests
{
	/// <summary>
	/// Loaded from addins/: records every call it gets in addin-calls.txt.
	/// </summary>
	[WebMonitorAddin("Recording add-in")]
	public class RecordingAddin : WebMonitorAddinBase
	{
		/// <summary>
		/// The file is opened, appended to and closed on every call, so each line is on disk as
		/// soon as Record returns and a test polling with WaitFor can see it at once.
		/// </summary>
		private static void Record(string Call)
		{
			// The test reads the file while checks write it: both sides share it for writing.
			using (StreamWriter Writer = new StreamWriter(new FileStream("addin-calls.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
				Writer.Write(Call + "\n");
		}

		public override void OnInit(WebMonitorSiteList SiteList)
		{
			// Only these three flags are set. The loader test therefore expects OnMessage,
			// OnHttpRequest and OnLogDetail lines, and no OnLogError or OnSendEmail line, even
			// though a mail does go out.
			AddinEventType = AddinEventTypes.MessageEvents | AddinEventTypes.SiteHttpRequest | AddinEventTypes.SiteLogDetail;
			// Sites[0] is read without a check, so the list passed in must hold at least one site;
			// the tests save one named Watched before loading.
			Record("OnInit " + SiteList.Sites[0].SiteName);
		}

		public override bool Activate(WebMonitorMain IDEForm)
		{
			// With the single saved site this records the line Activate 1, which the menu test
			// counts.
			Record("Activate " + IDEForm.SiteList.Count);
			return true;
		}

		public override void OnMessage(WebMonitorSite Site, string Message, EventMessageId MsgId) { Record("OnMessage " + MsgId); }
		/// <summary>
		/// Returning true from these hooks lets the check and the log writes go on; the site tests
		/// show that a false return cancels them.
		/// </summary>
		public override bool OnHttpRequest(WebMonitorSite Site) { Record("OnHttpRequest " + Site.SiteName); return true; }
		public override bool OnSendEmail(WebMonitorSite Site) { Record("OnSendEmail"); return true; }
		public override bool OnLogError(WebMonitorSite Site) { Record("OnLogError"); return true; }
		public override bool OnLogDetail(WebMonitorSite Site) { Record("OnLogDetail"); return true; }
	}

	/// <summary>
	/// Stands for the editor form object the help program hands to its add-ins.
	/// </summary>
	public class EditorForm : MarshalByRefObject
	{
		public string Caption { get; set; }
	}

	/// <summary>
	/// Stands for the help program's automation object.
	/// </summary>
	public class HelpServer
	{
		public string Title { get; set; }
		/// <summary>
		/// Starts empty and is set only by SaveTableAs, so the test can tell that the wrapper's
		/// call arrived.
		/// </summary>
		public string SavedAs = "";

		/// <summary>
		/// Reads the property by name through reflection, which is how the test sees
		/// wwHelp.GetProperty("Title") reach Title.
		/// </summary>
		public object GetProperty(string Property, string Default) { return GetType().GetProperty(Property).GetValue(this); }
		public void SetProperty(string Property, object Value) { GetType().GetProperty(Property).SetValue(this, Value); }
		public bool SaveTableAs(string Filename) { SavedAs = Filename; return true; }
	}

	public class HelpAddin
	{
		/// <summary>
		/// Takes the wrapper type, but the test passes an EditorForm and then expects its Caption
		/// to read "Topic seen", so the wrapper must write through to the object it wraps.
		/// </summary>
		public bool Run(wwHelpForm Form)
		{
			Form.Caption = Form.Caption + " seen";
			return Form.Caption.EndsWith("seen");
		}

		public bool Fail(wwHelpForm Form)
		{
			// Throws every time, so the test can check that Execute turns a failing method into a
			// false result with an ErrorMessage.
			throw new InvalidOperationException("broken");
		}
	}

	public class AddinTests : InTempFolder
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own server, and Dispose
		/// closes it.
		/// </summary>
		private readonly TestWebServer Server = new TestWebServer();

		public AddinTests()
		{
			// Runs after the base constructor has switched to the fresh folder, so addins/ and the
			// copied test assembly are created there.
			Directory.CreateDirectory("addins");
			File.Copy(typeof(RecordingAddin).Assembly.Location, Path.Combine("addins", "RecordingAddin.dll"));
		}

		public override void Dispose()
		{
			Server.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Load(true) runs with no saved file yet and Sites[0] is used right after. The site
		/// searches for "missing", which TestWebServer's default body lacks, so every check fails,
		/// giving the WebMonitorFail message and the one mail the loader test waits for.
		/// </summary>
		private WebMonitorSiteList SaveList(string MailServer)
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Load(true);
			List.Config.MailServer = MailServer;
			List.Sites[0].SiteName = "Watched";
			List.Sites[0].Url = Server.Url;
			List.Sites[0].SearchFor = "missing";
			List.Sites[0].EmailFrom = "monitor@example.test";
			List.Sites[0].EmailAddress = "ops@example.test";
			List.Save();
			return List;
		}

		/// <summary>
		/// Writes addins/Broken.dll, whose class derives from one in a library outside the folders
		/// that the loader looks in.
		/// </summary>
		private static void AddBrokenAddin()
		{
			Microsoft.CSharp.CSharpCodeProvider Compiler = new Microsoft.CSharp.CSharpCodeProvider();
			Compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new string[0], "Base.dll"), "public class Base {}");
			// Base.dll stays in the folder root, not in addins/. The loader test then expects
			// LoadAddIns to return false with an ErrorMessage and to keep only the one working
			// add-in.
			Compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new string[] { "Base.dll" }, Path.Combine("addins", "Broken.dll")),
				"public class Broken : Base {}");
		}

		private static string Calls()
		{
			// Before the first Record there is no file; returning "" makes Contains checks simply
			// fail until it appears.
			if (!File.Exists("addin-calls.txt"))
				return "";
			using (StreamReader Reader = new StreamReader(new FileStream("addin-calls.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return Reader.ReadToEnd();
		}

		private static int Count(string Call)
		{
			// n matches split the text into n+1 pieces. For example, "Activate 1\nActivate 1\n"
			// split on "Activate 1" gives three pieces, so the count is 2.
			return Calls().Split(new string[] { Call }, StringSplitOptions.None).Length - 1;
		}

		[Fact]
		public void LoaderWiresTheEventsOfTheFlagsSet()
		{
			using (TestMailServer Mail = new TestMailServer())
			{
				WebMonitorSiteList List = SaveList("127.0.0.1:" + Mail.Port);
				WebMonitorAddins Addins = new WebMonitorAddins();
				Assert.True(Addins.LoadAddIns(List, null));
				Assert.Single(Addins);
				Assert.Equal("Recording add-in", Addins[0].Description);

				// Checks run on background threads. WaitFor pumps and polls until a check has
				// reached the detail log, and the threads are stopped before the file is read so
				// no later line changes what is asserted.
				List.CheckSitesAsync();
				WaitFor(() => Calls().Contains("OnLogDetail"));
				List.StopThreads();
				Addins.UnloadAddins();

				string Recorded = Calls();
				Assert.Contains("OnInit Watched", Recorded);
				Assert.Contains("OnHttpRequest Watched", Recorded);
				Assert.Contains("OnMessage WebMonitorFail", Recorded);
				Assert.DoesNotContain("OnLogError", Recorded);
				Assert.DoesNotContain("OnSendEmail", Recorded);
				Assert.Single(Mail.Mails);

				// The second load runs over the same collection after an unload, with both
				// RecordingAddin.dll and Broken.dll in addins/. The count must stay at one.
				AddBrokenAddin();
				Assert.False(Addins.LoadAddIns(List, null));
				Assert.Single(Addins);
				Assert.NotEqual("", Addins.ErrorMessage);
				Addins.UnloadAddins();
			}
		}

		private static string MenuTexts(TD.SandBar.MenuButtonItem Menu)
		{
			string Texts = "";
			foreach (ToolStripItem Item in Menu.Items)
				Texts += Item.Text + "|";
			return Texts;
		}

		[Fact]
		public void AddinsMenuActivatesReloadsAndUnloads()
		{
			SaveList("");
			WebMonitorMain Main = new WebMonitorMain();
			Main.Show();
			Application.DoEvents();
			// Showing the form starts the checks; stopping them here means OnHttpRequest lines
			// below come only from CheckOnce.
			Main.SiteList.StopThreads();

			TD.SandBar.MenuButtonItem Menu = (TD.SandBar.MenuButtonItem) typeof(WebMonitorMain)
				.GetField("mnuAddins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Main);
			// One item per add-in by description, a separator with empty text, then Reload and
			// Unload. In this four-item layout Reload is index 2; with two add-ins the Unload item
			// moves to index 4.
			Assert.Equal("Recording add-in||Reload Addins|Unload Addins|", MenuTexts(Menu));
			Assert.Equal("Recording add-in", Menu.Items[0].Text);
			// Clicking an add-in's item calls its Activate with the main form.
			Menu.Items[0].PerformClick();
			Assert.Contains("Activate 1", Calls());

			WebMonitorSite Site = Main.SiteList.Sites[0];
			string Messages = "";
			Site.OnMessage += (Checked, Message, Id) => Messages += Id + " ";
			// Baseline taken before the reload, because earlier checks have already written
			// OnHttpRequest lines.
			int Requests = Count("OnHttpRequest");
			// Second.dll is the same assembly under another name, so the reload finds two
			// recording add-ins plus Broken.dll. The broken one must produce a message box, and
			// two add-ins must end up loaded.
			File.Copy(typeof(RecordingAddin).Assembly.Location, Path.Combine("addins", "Second.dll"));
			AddBrokenAddin();
			Assert.NotEqual("", AnswerMessageBoxes(() => Menu.Items[2].PerformClick()));
			Assert.Equal(2, Main.Addins.Count);
			Assert.Equal("Recording add-in|Recording add-in||Reload Addins|Unload Addins|", MenuTexts(Menu));
			Menu.Items[1].PerformClick();
			Assert.Equal(2, Count("Activate 1"));
			CheckOnce(Site);
			// Each of the two loaded add-ins handles OnHttpRequest, so one check adds two lines.
			Assert.Equal(Requests + 2, Count("OnHttpRequest"));

			// After Unload the collection is empty and the menu disabled, and a further check adds
			// no OnHttpRequest line, so the handlers are no longer attached to the site.
			Menu.Items[4].PerformClick();
			Assert.Empty(Main.Addins);
			Assert.False(Menu.Enabled);
			CheckOnce(Site);
			Assert.Equal(Requests + 2, Count("OnHttpRequest"));
			Assert.DoesNotContain("WebMonitorOther", Messages);
			Main.Hide();
			Main.Dispose();
		}

		[Fact]
		public void AddinExecutionRunsTheMethodAndReportsErrors()
		{
			AddinFactory Factory = new AddinFactory();
			AddinExecution Execution = (AddinExecution) Factory.CreateAddin();
			string File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebMonitor.Tests.dll");
			// EditorForm derives from MarshalByRefObject, so a call made across an
			// application-domain boundary reaches this very instance and the caption change shows
			// here.
			EditorForm Editor = new EditorForm { Caption = "Topic" };

			Assert.True(Execution.Execute(File, "WebMonitor.Tests.HelpAddin", "Run", Editor), Execution.ErrorMessage);
			Assert.Equal("Topic seen", Editor.Caption);

			// A missing file, an unknown type and a throwing method each give false instead of an
			// exception, with Error and ErrorMessage describing the failure.
			Assert.False(Execution.Execute(File + ".none", "WebMonitor.Tests.HelpAddin", "Run", Editor));
			Assert.True(Execution.Error);
			Assert.False(Execution.Execute(File, "WebMonitor.Tests.NoSuchAddin", "Run", Editor));
			Assert.Contains("NoSuchAddin", Execution.ErrorMessage);
			Assert.False(Execution.Execute(File, "WebMonitor.Tests.HelpAddin", "Fail", Editor));
			Assert.NotEqual("", Execution.ErrorMessage);

			AddinExecution Second = (AddinExecution) Factory.CreateAddin();
			// Once the factory creates a second object, the first must throw; after UnloadAddin
			// the second throws AppDomainUnloadedException.
			Assert.ThrowsAny<SystemException>(() => Execution.Execute(File, "WebMonitor.Tests.HelpAddin", "Run", Editor));
			Assert.False(Second.Execute(File, "WebMonitor.Tests.NoSuchAddin", "Run", Editor));
			Assert.True(Second.Error);

			Factory.UnloadAddin();
			Assert.Throws<AppDomainUnloadedException>(() => Second.Execute(File, "WebMonitor.Tests.HelpAddin", "Run", Editor));
		}

		[Fact]
		public void WrappersForwardThroughwwUtils()
		{
			EditorForm Editor = new EditorForm { Caption = "Before" };
			// wwHelpForm forwards Caption reads and writes to Editor, and calling a method that
			// the object lacks (Activate) surfaces as MissingMethodException.
			wwHelpForm Form = new wwHelpForm(Editor);
			Assert.Equal("Before", Form.Caption);
			Form.Caption = "After";
			Assert.Equal("After", Editor.Caption);
			Assert.Throws<MissingMethodException>(() => Form.Activate());
			Assert.Equal("After", new wwHelpTopic(Editor)["Caption"]);

			HelpServer Server = new HelpServer { Title = "Guide" };
			// wwHelp wraps the server object the same way: GetProperty, SetProperty and
			// SaveTableAs reach HelpServer's members.
			wwHelp Help = new wwHelp(Server);
			Assert.Equal("Guide", Help.GetProperty("Title"));
			Help.SetProperty("Title", "Manual");
			Assert.Equal("Manual", Server.Title);
			Assert.True(Help.SaveTableAs("topics.dbf"));
			Assert.Equal("topics.dbf", Server.SavedAs);
		}
	}
}

/*
 * Drives WebMonitorSite checks against a loopback TestWebServer whose Body each test changes.
 * Every OnMessage is stored as "Id: text" in Messages under a lock, since checks run on other
 * threads. Results are read back from the error and detail logs through WebMonitorLogParser and
 * from TestMailServer's stored mails. The last two tests run checks through WebMonitorSiteList and
 * WebMonitorService instead of one site at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Westwind.WebMonitor;
using Westwind.WebMonitor.Components;
using Xunit;

namespace WebMonitor.Tests
{
	public class WebMonitorSiteTests : InTempFolder
	{
		private readonly WebMonitorConfig Config = new WebMonitorConfig();
		private readonly TestWebServer Server = new TestWebServer();
		private readonly List<string> Messages = new List<string>();
		private readonly WebMonitorSite Site;

		public WebMonitorSiteTests()
		{
			Site = new WebMonitorSite(Config);
			Site.SiteName = "Local";
			Site.Url = Server.Url;
			Site.SearchFor = "all is well";
			Site.OnMessage += delegate(WebMonitorSite S, string Message, EventMessageId Id)
			{
				lock (Messages)
					Messages.Add(Id + ": " + Message);
			};
		}

		public override void Dispose()
		{
			Server.Dispose();
			base.Dispose();
		}

		[Fact]
		public void PassFailAndBackUpAreReportedAndLogged()
		{
			CheckOnce(Site);
			Assert.StartsWith("WebMonitorPass", Messages[0]);

			// A first miss reports Fail; the same miss again reports Warn; recovery reports Pass.
			// That makes four messages in all.
			Server.Body = "<html>broken</html>";
			CheckOnce(Site);
			Assert.StartsWith("WebMonitorFail", Messages[1]);
			Assert.Contains("Search text not found", Messages[1]);

			CheckOnce(Site);
			Assert.StartsWith("WebMonitorWarn", Messages[2]);

			Server.Body = "all is well";
			CheckOnce(Site);
			Assert.StartsWith("WebMonitorPass", Messages[3]);
			Assert.Equal(4, Messages.Count);

			// Only the failure and the recovery become error-log rows (2, typed Failed and
			// SiteBackUp), while each of the four checks writes a detail row.
			DataTable Errors = WebMonitorLogParser.ParseErrorLog(Config.LogFile);
			Assert.Equal(2, Errors.Rows.Count);
			DataRow Failed = Errors.Rows[0];
			Assert.Equal("Local", Failed["SiteName"]);
			Assert.Equal(Site.SiteId, Failed["SiteId"]);
			Assert.Equal(Server.Url, Failed["Url"]);
			Assert.Equal("Failed", Failed["Type"]);
			Assert.Contains("Search text not found", (string) Failed["Message"]);
			Assert.Equal("all is well", Failed["SearchFor"]);
			Assert.Equal("<html>broken</html>", Failed["LastResponseText"]);
			Assert.True(Math.Abs((DateTime.Now - (DateTime) Failed["Time"]).TotalMinutes) < 5);
			Assert.Equal("SiteBackUp", Errors.Rows[1]["Type"]);

			DataTable Details = WebMonitorLogParser.ParseDetailLog(Config.DetailLogFile);
			Assert.Equal(4, Details.Rows.Count);
			Assert.Equal("Success", Details.Rows[0]["Type"]);
			Assert.Equal("", Details.Rows[0]["Message"]);
			Assert.Equal("Failure", Details.Rows[1]["Type"]);
			Assert.Contains("Search text not found", (string) Details.Rows[1]["Message"]);
			// Secs is parsed as a decimal; it is never negative.
			Assert.True((decimal) Details.Rows[0]["Secs"] >= 0);

			// A log cut off while it is written keeps the entries before the cut, and is closed.
			File.WriteAllText(Config.LogFile, File.ReadAllText(Config.LogFile).Replace("</log>", ""));
			File.WriteAllText(Config.DetailLogFile, File.ReadAllText(Config.DetailLogFile).Replace("</log>", ""));
			Assert.Equal(2, WebMonitorLogParser.ParseErrorLog(Config.LogFile).Rows.Count);
			Assert.Equal(4, WebMonitorLogParser.ParseDetailLog(Config.DetailLogFile).Rows.Count);
			File.AppendAllText(Config.LogFile, "</log>");
			File.AppendAllText(Config.DetailLogFile, "</log>");
		}

		[Fact]
		public void NoServerFailsWithTheConnectionError()
		{
			// A freshly freed port has no listener, so the request fails to connect. With nothing
			// searched for and nothing received, both log fields come back empty.
			Site.Url = "http://127.0.0.1:" + FreePort() + "/";
			Site.SearchFor = "";
			CheckOnce(Site);

			Assert.Single(Messages);
			Assert.StartsWith("WebMonitorFail", Messages[0]);
			DataRow Failed = WebMonitorLogParser.ParseErrorLog(Config.LogFile).Rows[0];
			Assert.Equal("", Failed["SearchFor"]);
			Assert.Equal("", Failed["LastResponseText"]);
		}

		[Fact]
		public void DetailLogStartsOverPastItsSize()
		{
			Config.DetailLogFileSize = 100000;
			// The file is one byte over the limit (100001 > 100000), so it is started over before
			// the entry and ends with just the one new row.
			File.WriteAllText(Config.DetailLogFile, new string(' ', 100001));
			CheckOnce(Site);

			Assert.True(new FileInfo(Config.DetailLogFile).Length < 1000);
			Assert.Equal(1, WebMonitorLogParser.ParseDetailLog(Config.DetailLogFile).Rows.Count);
		}

		[Fact]
		public void HandlersReturningFalseCancelTheCheckOrTheWrite()
		{
			// False from OnHttpRequest stops the check before any message or detail entry; false
			// from OnLogDetail skips only the detail write.
			Site.OnHttpRequest += delegate { return false; };
			CheckOnce(Site);
			Assert.Empty(Messages);
			Assert.False(File.Exists(Config.DetailLogFile));

			WebMonitorSite Other = new WebMonitorSite(Config);
			Other.Url = Server.Url;
			Other.OnLogDetail += delegate { return false; };
			CheckOnce(Other);
			Assert.False(File.Exists(Config.DetailLogFile));
		}

		[Fact]
		public void MailGoesOutOnDownAndBackUp()
		{
			using (TestMailServer Mail = new TestMailServer())
			{
				Config.MailServer = "127.0.0.1:" + Mail.Port;
				Site.EmailFrom = "monitor@example.test";
				// Two addresses separated by CRLF each become a recipient; the RCPT TO line for
				// the second one is checked.
				Site.EmailAddress = "one@example.test\r\ntwo@example.test";
				bool Skip = false;
				// Skip lets the test make OnSendEmail return false and so hold back a mail without
				// changing the site.
				Site.OnSendEmail += delegate { return !Skip; };

				Server.Body = "down";
				CheckOnce(Site);
				Server.Body = "all is well";
				CheckOnce(Site);
				Assert.Equal(2, Mail.Mails.Count);
				Assert.Contains("RCPT TO:<two@example.test>", Mail.Mails[0]);
				Assert.Contains("Site down: Local", Mail.Mails[0]);
				Assert.Contains("Site back up: Local", Mail.Mails[1]);

				Skip = true;
				Server.Body = "down";
				CheckOnce(Site);
				Assert.Equal(2, Mail.Mails.Count);

				// The mail server now points at a port with no listener. The recovery check sends
				// nothing while Skip is true, so the next down check is the one that tries to send
				// and reports WebMonitorOther.
				Config.MailServer = "127.0.0.1:" + FreePort();
				Server.Body = "all is well";
				CheckOnce(Site);
				Skip = false;
				Server.Body = "down";
				CheckOnce(Site);
				Assert.Contains(Messages, M => M.StartsWith("WebMonitorOther: Couldn't send mail"));
			}
		}

		[Fact]
		public void RestartingChecksReportsEachResultOnce()
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Load(true);
			List.Sites[0] = Site;
			List.WebMonitorMessage += delegate(WebMonitorSite S, string Message, EventMessageId Id)
			{
				lock (Messages)
					Messages.Add("list " + Message);
			};
			// Three stop-and-restart rounds, 1.2 s apart. Each site message must reach the list's
			// WebMonitorMessage exactly once, so list entries must be half of all stored messages.
			for (int x = 0; x < 3; x++)
			{
				List.StopThreads();
				List.CheckSitesAsync();
				System.Threading.Thread.Sleep(1200);
			}
			WaitFor(() => Messages.Count >= 2);
			List.StopThreads();

			Assert.Equal(Messages.Count / 2, Messages.FindAll(M => M.StartsWith("list")).Count);
		}

		[Fact]
		public void ServiceStartsTheChecksOfTheSavedSites()
		{
			WebMonitorSiteList List = new WebMonitorSiteList();
			List.Config = Config;
			List.Sites = new WebMonitorSite[] { Site };
			List.Save();

			WebMonitorService Service = new WebMonitorService();
			// Loads the saved list from the current folder and starts checking. OnStop is not
			// public, so reflection calls it to stop the checks.
			Service.StartSiteChecks();
			// The log file is created empty and its entry written when it is closed.
			WaitFor(() => File.Exists(Config.DetailLogFile) && new FileInfo(Config.DetailLogFile).Length > 0);
			typeof(WebMonitorService).GetMethod("OnStop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(Service, null);

			Assert.Equal("Success", WebMonitorLogParser.ParseDetailLog(Config.DetailLogFile).Rows[0]["Type"]);
		}
	}
}

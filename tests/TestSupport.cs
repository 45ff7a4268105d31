/*
 * Shared support for the tests. InTempFolder gives each test instance a fresh current folder, plus
 * helpers for free ports, polling the message loop, answering message boxes and running one site
 * check. TestWebServer and TestMailServer are small loopback HTTP and SMTP servers that run on
 * background threads. Parallel runs are turned off for the assembly because the tests change the
 * process-wide current folder and share files.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Westwind.WebMonitor.Components;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebMonitor.Tests
{
	/// <summary>
	/// Runs each test in a new empty current folder.
	/// </summary>
	public abstract class InTempFolder : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this holds the folder from before
		/// the switch, and Dispose restores it.
		/// </summary>
		private readonly string OldFolder = Environment.CurrentDirectory;
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "wmtest" + Guid.NewGuid().ToString("N"));

		protected InTempFolder()
		{
			Directory.CreateDirectory(Folder);
			Environment.CurrentDirectory = Folder;
		}

		public virtual void Dispose()
		{
			Environment.CurrentDirectory = OldFolder;
			// Deletion errors are swallowed, for example while a file is still held open.
			try { Directory.Delete(Folder, true); } catch { }
		}

		public static int FreePort()
		{
			// Binding port 0 makes the system choose an unused port, which is read back and then
			// released for the caller to bind.
			TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
			Listener.Start();
			int Port = ((IPEndPoint) Listener.LocalEndpoint).Port;
			Listener.Stop();
			return Port;
		}

		public static void WaitFor(Func<bool> Condition)
		{
			// Polls every 20 ms and pumps the message loop so forms and timers on this thread keep
			// working; fails the test after 20 seconds.
			DateTime Until = DateTime.Now.AddSeconds(20);
			while (!Condition())
			{
				Assert.True(DateTime.Now < Until, "timed out");
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Runs Act, closing each message box it shows; gives the boxes' texts, one a line.
		/// </summary>
		public static string AnswerMessageBoxes(Action Act)
		{
			string Texts = "";
			// A Forms timer ticks on this thread's message loop, which a modal box keeps pumping,
			// so Tick runs while Act is blocked inside MessageBox.Show. Each tick closes at most
			// one box, found by its type name, and reads its text from a private field.
			System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 50 };
			Timer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form Open in System.Windows.Forms.Application.OpenForms)
					if (Open.GetType().Name == "MessageBoxForm")
					{
						Texts += Open.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Open) + "\n";
						Open.Close();
						break;
					}
			};
			Timer.Start();
			Act();
			Timer.Dispose();
			return Texts;
		}

		/// <summary>
		/// Checks the site once and waits until the check has finished.
		/// </summary>
		public static void CheckOnce(WebMonitorSite Site)
		{
			// With Frequency 0, the helper treats RequiresChecking turning true as the sign that
			// the asynchronous check is done.
			Site.Frequency = 0;
			Site.CheckSiteAsync();
			WaitFor(Site.RequiresChecking);
		}
	}

	/// <summary>
	/// A web server on 127.0.0.1 that answers every request with Body.
	/// </summary>
	public class TestWebServer : IDisposable
	{
		public readonly string Url;
		public string Body = "<html>all is well</html>";
		private readonly HttpListener Listener = new HttpListener();

		public TestWebServer()
		{
			// HttpListener prefixes must end with a slash; the same string is the Url that sites
			// check.
			Url = "http://127.0.0.1:" + InTempFolder.FreePort() + "/";
			Listener.Prefixes.Add(Url);
			Listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					// GetContext blocks until a request comes; Close in Dispose makes it throw,
					// and the catch ends the thread.
					HttpListenerContext Context = Listener.GetContext();
					// Body is read on each request, so a test can change the answer between
					// checks.
					byte[] Bytes = Encoding.UTF8.GetBytes(Body);
					Context.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
					Context.Response.Close();
				}
			}
			catch { }
		}

		public void Dispose()
		{
			Listener.Close();
		}
	}

	/// <summary>
	/// An SMTP server on 127.0.0.1 that keeps the text of each mail it receives.
	/// </summary>
	public class TestMailServer : IDisposable
	{
		public readonly int Port = InTempFolder.FreePort();
		public readonly System.Collections.Generic.List<string> Mails = new System.Collections.Generic.List<string>();
		private readonly TcpListener Listener;

		public TestMailServer()
		{
			Listener = new TcpListener(IPAddress.Loopback, Port);
			Listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient Client = Listener.AcceptTcpClient())
					{
						NetworkStream Stream = Client.GetStream();
						StreamReader Reader = new StreamReader(Stream);
						// AutoFlush sends each reply at once, and the CRLF line ends match SMTP.
						StreamWriter Writer = new StreamWriter(Stream) { AutoFlush = true, NewLine = "\r\n" };
						Writer.WriteLine("220 test");
						StringBuilder Mail = new StringBuilder();
						string Line;
						while ((Line = Reader.ReadLine()) != null)
						{
							// Lines up to the lone dot are the message. The stored text also holds
							// the earlier commands, such as RCPT TO, which tests search for.
							// Control then falls through to the common path, which appends the dot
							// and writes the 250 reply.
							if (Line.StartsWith("DATA"))
							{
								Writer.WriteLine("354 go");
								while ((Line = Reader.ReadLine()) != ".")
									Mail.AppendLine(Line);
								lock (Mails)
									Mails.Add(Mail.ToString());
							}
							else if (Line.StartsWith("QUIT"))
							{
								Writer.WriteLine("221 bye");
								break;
							}
							// Every other command is kept in the mail text and answered with 250.
							Mail.AppendLine(Line);
							Writer.WriteLine("250 ok");
						}
					}
				}
			}
			catch { }
		}

		public void Dispose()
		{
			// Stop makes AcceptTcpClient throw, which ends the thread through the catch.
			Listener.Stop();
		}
	}
}

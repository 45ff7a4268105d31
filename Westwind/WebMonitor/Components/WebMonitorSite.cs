using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// One monitored site: its settings, kept in WebMonitorSites.Xml, and the check that requests
	/// its Url, logs the result, mails the recipients when it goes down or comes back up and
	/// raises the events that the site list and the add-ins listen to.
	/// </summary>
	public class WebMonitorSite : MarshalByRefObject
	{
		public delegate void OnMessageHandler(WebMonitorSite Site, string Message, EventMessageId Id);
		public delegate bool WebMonitorSiteEventHandler(WebMonitorSite Site);

		public event OnMessageHandler OnMessage;
		public event WebMonitorSiteEventHandler OnHttpRequest;
		public event WebMonitorSiteEventHandler OnSendEmail;
		public event WebMonitorSiteEventHandler OnLogError;
		public event WebMonitorSiteEventHandler OnLogDetail;

		private string cSiteId = Guid.NewGuid().ToString("N");
		private string cSiteName = "New Site";
		private string cUrl = "http://localhost/";
		private string cSearchFor = "";
		private bool bActive = true;
		private int nFrequency = 60;
		private string cEmailAddress = "";
		private string cEmailFrom = "";

		/// <summary>
		/// The last response, for the error log; cleared before the list is saved.
		/// </summary>
		public string LastResponseText = null;

		// *** Run-time state, not saved
		private WebMonitorConfig Config = null;
		private DateTime dLastCheck = DateTime.MinValue;
		private bool bDown = false;
		private bool bChecking = false;
		private Thread CheckThread = null;
		private object CheckLock = new object();

		/// <summary>
		/// Writes to the log files from all sites' threads go through this lock.
		/// </summary>
		private static object LogLock = new object();

		public WebMonitorSite()
		{
		}

		/// <summary>
		/// A new site, mailing the configuration's default sender and recipients.
		/// </summary>
		public WebMonitorSite(WebMonitorConfig Config)
		{
			SetConfig(Config);
			cEmailFrom = Config.EmailFrom;
			cEmailAddress = Config.Recipients;
		}

		#region Settings
		public string SiteId
		{
			get { return cSiteId; }
			set { cSiteId = value; }
		}

		public string SiteName
		{
			get { return cSiteName; }
			set { cSiteName = value; }
		}

		public string Url
		{
			get { return cUrl; }
			set { cUrl = value; }
		}

		/// <summary>
		/// Text the response must hold for the check to pass; empty checks only the request.
		/// </summary>
		public string SearchFor
		{
			get { return cSearchFor; }
			set { cSearchFor = value; }
		}

		public bool Active
		{
			get { return bActive; }
			set { bActive = value; }
		}

		/// <summary>
		/// Seconds between two checks.
		/// </summary>
		public int Frequency
		{
			get { return nFrequency; }
			set { nFrequency = value; }
		}

		/// <summary>
		/// Recipients of the site's mail, one or more separated by lines, commas or semicolons.
		/// </summary>
		public string EmailAddress
		{
			get { return cEmailAddress; }
			set { cEmailAddress = value; }
		}

		public string EmailFrom
		{
			get { return cEmailFrom; }
			set { cEmailFrom = value; }
		}
		#endregion

		public void SetConfig(WebMonitorConfig Config)
		{
			this.Config = Config;
		}

		/// <summary>
		/// Active, not being checked, and due: never checked, or checked Frequency seconds ago.
		/// </summary>
		public bool RequiresChecking()
		{
			return bActive && !bChecking &&
				(dLastCheck == DateTime.MinValue || DateTime.Now >= dLastCheck.AddSeconds(nFrequency));
		}

		/// <summary>
		/// Checks the site on a background thread unless a check is running.
		/// </summary>
		public void CheckSiteAsync()
		{
			lock (CheckLock)
			{
				if (bChecking)
					return;
				bChecking = true;
			}

			CheckThread = new Thread(new ThreadStart(CheckSite));
			CheckThread.Name = "Site " + cSiteName;
			CheckThread.IsBackground = true;
			CheckThread.Start();
		}

		/// <summary>
		/// Ends a running check.
		/// </summary>
		public void StopThread()
		{
			Thread Running = CheckThread;
			if (Running != null && Running.IsAlive && Running != Thread.CurrentThread)
				Running.Abort();
		}

		private void CheckSite()
		{
			try
			{
				if (!RaiseEvent(OnHttpRequest))
					return;

				string Error = null;
				Stopwatch Timer = Stopwatch.StartNew();
				try
				{
					LastResponseText = GetUrl();
					if (cSearchFor != null && cSearchFor != "" && LastResponseText.IndexOf(cSearchFor) < 0)
						Error = "Search text not found: " + cSearchFor;
				}
				catch (WebException e)
				{
					Error = e.Message;
					if (e.Response != null)
						LastResponseText = ReadResponse(e.Response);
				}
				catch (Exception e)
				{
					Error = e.Message;
				}
				decimal Secs = Math.Round((decimal) Timer.Elapsed.TotalSeconds, 3);

				if (Error == null)
				{
					SendMessage(DateTime.Now.ToString("T") + " - " + Secs.ToString("f2") + " secs", EventMessageId.WebMonitorPass);
					if (bDown)
					{
						bDown = false;
						LogError("SiteBackUp", "Site is back up.");
						SendEmail("Site back up: " + cSiteName, "The site " + cUrl + " is back up.");
					}
					LogDetail("Success", Secs, "");
				}
				else
				{
					if (bDown)
						SendMessage(DateTime.Now.ToString("T") + " - Site still down: " + Error, EventMessageId.WebMonitorWarn);
					else
					{
						bDown = true;
						SendMessage(DateTime.Now.ToString("T") + " - " + Error, EventMessageId.WebMonitorFail);
						LogError("Failed", Error);
						SendEmail("Site down: " + cSiteName, "The site " + cUrl + " failed:\r\n" + Error);
					}
					LogDetail("Failure", Secs, Error);
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception e)
			{
				SendMessage(e.Message, EventMessageId.WebMonitorOther);
			}
			finally
			{
				dLastCheck = DateTime.Now;
				bChecking = false;
			}
		}

		private string GetUrl()
		{
			HttpWebRequest Request = (HttpWebRequest) WebRequest.Create(cUrl);
			if (Config != null && Config.ProxyServer != "")
			{
				WebProxy Proxy = new WebProxy(Config.ProxyServer, true,
					Config.ProxyByPass.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
				if (Config.ProxyUsername != "")
					Proxy.Credentials = new NetworkCredential(Config.ProxyUsername, Config.ProxyPassword);
				Request.Proxy = Proxy;
			}

			return ReadResponse(Request.GetResponse());
		}

		private static string ReadResponse(WebResponse Response)
		{
			using (Response)
			using (StreamReader Reader = new StreamReader(Response.GetResponseStream()))
				return Reader.ReadToEnd();
		}

		/// <summary>
		/// True unless a handler returns false.
		/// </summary>
		private bool RaiseEvent(WebMonitorSiteEventHandler Handlers)
		{
			if (Handlers == null)
				return true;
			foreach (WebMonitorSiteEventHandler Handler in Handlers.GetInvocationList())
			{
				if (!Handler(this))
					return false;
			}
			return true;
		}

		private void SendMessage(string Message, EventMessageId Id)
		{
			OnMessageHandler Handlers = OnMessage;
			if (Handlers != null)
				Handlers(this, Message, Id);
		}

		#region Logs and mail
		/// <summary>
		/// Adds an error log entry, unless an OnLogError handler returns false.
		/// </summary>
		private void LogError(string Type, string Message)
		{
			if (Config == null || !RaiseEvent(OnLogError))
				return;

			WriteLogEntry(Config.LogFile, 0, delegate(XmlWriter Writer)
			{
				WriteElement(Writer, "url", cUrl);
				WriteElement(Writer, "time", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
				WriteElement(Writer, "type", Type);
				WriteElement(Writer, "message", Message);
				WriteElement(Writer, "searchfor", cSearchFor);
				WriteElement(Writer, "responsetext", LastResponseText);
			});
		}

		/// <summary>
		/// Adds a detail log entry, unless an OnLogDetail handler returns false.
		/// </summary>
		private void LogDetail(string Type, decimal Secs, string Message)
		{
			if (Config == null || !RaiseEvent(OnLogDetail))
				return;

			WriteLogEntry(Config.DetailLogFile, Config.DetailLogFileSize, delegate(XmlWriter Writer)
			{
				WriteElement(Writer, "time", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
				WriteElement(Writer, "type", Type);
				WriteElement(Writer, "secs", XmlConvert.ToString(Secs));
				WriteElement(Writer, "message", Message);
			});
		}

		private delegate void LogElementWriter(XmlWriter Writer);

		private const string LogEnd = "</log>\r\n";

		/// <summary>
		/// Adds an event element to the log document in FileName, which starts over when it is
		/// larger than MaxSize (0: no limit).
		/// </summary>
		private void WriteLogEntry(string FileName, int MaxSize, LogElementWriter WriteElements)
		{
			StringBuilder Entry = new StringBuilder();
			XmlWriterSettings Settings = new XmlWriterSettings();
			Settings.ConformanceLevel = ConformanceLevel.Fragment;
			Settings.Indent = true;
			using (XmlWriter Writer = XmlWriter.Create(Entry, Settings))
			{
				Writer.WriteStartElement("event");
				Writer.WriteAttributeString("sitename", cSiteName);
				Writer.WriteAttributeString("siteid", cSiteId);
				WriteElements(Writer);
				Writer.WriteEndElement();
			}
			byte[] Bytes = Encoding.UTF8.GetBytes(Entry.ToString() + "\r\n" + LogEnd);

			try
			{
				lock (LogLock)
				{
					using (FileStream Log = new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
					{
						if (MaxSize > 0 && Log.Length > MaxSize)
							Log.SetLength(0);

						if (Log.Length < LogEnd.Length)
						{
							Log.SetLength(0);
							byte[] Start = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<log>\r\n");
							Log.Write(Start, 0, Start.Length);
						}
						else
							Log.Seek(-LogEnd.Length, SeekOrigin.End);

						Log.Write(Bytes, 0, Bytes.Length);
					}
				}
			}
			catch (IOException e)
			{
				SendMessage("Couldn't write to " + FileName + ": " + e.Message, EventMessageId.WebMonitorOther);
			}
		}

		/// <summary>
		/// Writes an element with a full end tag even when empty, which the log parser needs.
		/// </summary>
		private static void WriteElement(XmlWriter Writer, string Name, string Value)
		{
			Writer.WriteStartElement(Name);
			Writer.WriteString(Value == null ? "" : Value);
			Writer.WriteFullEndElement();
		}

		/// <summary>
		/// Mails the site's recipients through the configured mail server, unless an OnSendEmail
		/// handler returns false. A MailServer of "host:port" names the port.
		/// </summary>
		private void SendEmail(string Subject, string Body)
		{
			if (Config == null || Config.MailServer == "" || cEmailAddress == null || cEmailAddress.Trim() == "")
				return;
			if (!RaiseEvent(OnSendEmail))
				return;

			try
			{
				string[] Server = Config.MailServer.Split(':');
				SmtpClient Smtp = new SmtpClient(Server[0]);
				if (Server.Length > 1)
					Smtp.Port = int.Parse(Server[1]);
				if (Config.MailServerUsername != "")
					Smtp.Credentials = new NetworkCredential(Config.MailServerUsername, Config.MailServerPassword);

				MailMessage Mail = new MailMessage();
				Mail.From = new MailAddress(cEmailFrom);
				foreach (string Address in cEmailAddress.Split(new char[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (Address.Trim() != "")
						Mail.To.Add(Address.Trim());
				}
				Mail.Subject = Subject;
				Mail.Body = Body + "\r\n\r\nTime: " + DateTime.Now.ToString();
				Smtp.Send(Mail);
				Mail.Dispose();
			}
			catch (Exception e)
			{
				SendMessage("Couldn't send mail: " + e.Message, EventMessageId.WebMonitorOther);
			}
		}
		#endregion

		/// <summary>
		/// No lease: add-ins in another AppDomain keep their reference for as long as they run.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}

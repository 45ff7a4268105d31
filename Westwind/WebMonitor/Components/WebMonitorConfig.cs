/*
 * Holds mail, proxy, log-file and startup settings as get/set properties over private fields, each
 * starting with a default. Every setter stores its value as given except DetailLogFileSize, which
 * raises small positive sizes.
 */
namespace Westwind.WebMonitor.Components
{
	using System;
	using System.Runtime.InteropServices;

    /// <summary>
    /// Exposed to COM under this ProgId with a dual interface, and as MarshalByRefObject for
    /// remoting.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("WebMonitor.WebMonitorConfig")]
    public class WebMonitorConfig : System.MarshalByRefObject
	{
		/// <summary>
		/// Not initialized, so it holds the enum's zero value until LaunchOnStartup is assigned.
		/// </summary>
		WebMonitorAutoLaunchMode nLaunchOnStartup;

		/// <summary>
		/// The mail and proxy fields start as empty strings rather than null, so their getters
		/// return empty text until a value is assigned.
		/// </summary>
		private string cMailServer="";
		private string cMailServerUsername="";
		private string cMailServerPassword = "";
		private string cEmailFrom="";
		private string cRecipients="";
		private string cProxyServer="";
		private string cProxyByPass = "";
		private string cProxyUsername="";
		private string cProxyPassword = "";
		/// <summary>
		/// Log file names are relative unless a full path is assigned.
		/// </summary>
		private string cLogFile = "WebMonitorErrorLog.xml";
		private string cDetailLogFile = "WebMonitorDetailLog.xml";
		/// <summary>
		/// Starts at 200000, which is above the 100000 floor that the DetailLogFileSize setter
		/// applies to small positive values.
		/// </summary>
		private int nDetailLogFileSize = 200000;

		/// <summary>
		/// A public field rather than a property, so each new instance starts at 3.30 and callers
		/// can overwrite it.
		/// </summary>
		public decimal Version = 3.30M;
		
		public string MailServer
		{
			get { return cMailServer; }
			set { cMailServer = value; }
		}
		
		public string MailServerUsername 
		{
			get { return cMailServerUsername; }
			set { cMailServerUsername = value; }
		}

		public string MailServerPassword 
		{
			get { return cMailServerPassword; }
			set { cMailServerPassword = value; }
		}

		public string EmailFrom 
		{
			get {	return cEmailFrom; }
			set {cEmailFrom = value; }
		}
		
		public string Recipients 
		{
			get { return cRecipients; }
			set {cRecipients = value; }
		}

		
		public string ProxyServer
		{
			get { return cProxyServer; }
			set { cProxyServer = value; }
		}

		public string ProxyByPass 
		{
			get { return cProxyByPass; }
			set { cProxyByPass = value; }
		}

		public string ProxyUsername 
		{
			get { return cProxyUsername; }
			set { cProxyUsername = value; }
		}

		public string ProxyPassword 
		{
			get { return cProxyPassword; }
			set { cProxyPassword = value; }
		}

		public string LogFile 
		{
			get	{ return cLogFile; }
			set { cLogFile = value; }
		}

		public string DetailLogFile 
		{
			get { return cDetailLogFile; }
			set { cDetailLogFile = value; }
		}

		public int DetailLogFileSize 
		{
			get {return nDetailLogFileSize; }
			// Any size from 1 to 99999 is raised to 100000, so 50000 is stored as 100000. Zero and
			// negative values are stored unchanged.
			set {if (value > 0 && value < 100000) nDetailLogFileSize = 100000; else  nDetailLogFileSize = value;}
		}

		public WebMonitorAutoLaunchMode LaunchOnStartup
		{
			get { return nLaunchOnStartup; }
			set { nLaunchOnStartup = value; }
		}
	}
}

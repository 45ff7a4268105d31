using System.Xml.Serialization;

namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// Root of WebMonitorSites.Xml: the configuration and the sites.
	/// </summary>
	[XmlRoot("WebMonitor")]
	public class WebMonitorSerializer
	{
		public WebMonitorConfig Config;
		public WebMonitorSite[] Sites;
	}
}

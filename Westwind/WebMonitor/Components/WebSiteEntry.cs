/*
 * Holds one web site's display name and ADSI path, as GetWebSites returns them.
 */
namespace Westwind.WebMonitor.Components
{
	public class WebSiteEntry
	{	
		public string SiteName="";
		public string Comment = "";
		public string IISPath = "";
	}
}

using System.Runtime.InteropServices;

namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// COM source interface of WebMonitorSiteList.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebMonitorSiteEvents
	{
		void WebMonitorMessage(WebMonitorSite Site, string Message, EventMessageId Id);
	}
}

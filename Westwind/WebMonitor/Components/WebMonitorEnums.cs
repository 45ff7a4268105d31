namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// How the monitor starts with Windows: not at all, in the tray, or as a service.
	/// </summary>
	public enum WebMonitorAutoLaunchMode
	{
		None,
		Taskbar,
		Service
	}

	public enum WebServerType
	{
		IIS6
	}

	/// <summary>
	/// The kind of a site message: a check that passed, a site still down, a failure, and
	/// anything that is not a check result.
	/// </summary>
	public enum EventMessageId
	{
		WebMonitorPass,
		WebMonitorWarn,
		WebMonitorFail,
		WebMonitorOther
	}
}

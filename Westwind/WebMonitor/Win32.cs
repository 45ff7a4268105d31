namespace Westwind.WebMonitor
{
	/// <summary>
	/// Windows message numbers the forms react to.
	/// </summary>
	public class Win32
	{
		public enum WindowsMessage
		{
			WM_QUERYENDSESSION = 0x0011
		}
	}
}

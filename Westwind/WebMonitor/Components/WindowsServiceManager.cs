/*
 * Installs and removes Windows services through the advapi32 service control manager calls, and
 * checks, starts and stops them through ServiceController. Every public method catches exceptions
 * and reports failure as false, so callers get no error detail. The native methods close each
 * handle they opened before returning.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// Installs, removes, starts and stops a Windows service. Each call is false when the
	/// service control manager can't do it.
	/// </summary>
	public class WindowsServiceManager
	{
		private const int SC_MANAGER_ALL_ACCESS = 0xF003F;
		private const int SERVICE_ALL_ACCESS = 0xF01FF;
		private const int SERVICE_WIN32_OWN_PROCESS = 0x10;
		private const int SERVICE_AUTO_START = 0x2;
		private const int SERVICE_ERROR_NORMAL = 0x1;
		private const int DELETE = 0x10000;

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern IntPtr OpenSCManager(string MachineName, string DatabaseName, int Access);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern IntPtr CreateService(IntPtr SCManager, string ServiceName, string DisplayName,
			int Access, int ServiceType, int StartType, int ErrorControl, string BinaryPathName,
			string LoadOrderGroup, IntPtr TagId, string Dependencies, string ServiceStartName, string Password);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern IntPtr OpenService(IntPtr SCManager, string ServiceName, int Access);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool DeleteService(IntPtr Service);

		[DllImport("advapi32.dll")]
		private static extern bool CloseServiceHandle(IntPtr Handle);

		public bool IsServiceInstalled(string ServiceName)
		{
			try
			{
				foreach (ServiceController Service in ServiceController.GetServices())
				{
					// Names match without regard to case, so "webmonitor" finds "WebMonitor"; if
					// the service list can't be read, the catch falls through to false.
					if (string.Compare(Service.ServiceName, ServiceName, true) == 0)
						return true;
				}
			}
			catch {}
			return false;
		}

		public bool IsServiceRunning(string ServiceName)
		{
			try
			{
				// A service that isn't installed throws when Status is read, which lands in the
				// catch and reads as not running.
				return new ServiceController(ServiceName).Status == ServiceControllerStatus.Running;
			}
			catch
			{
				return false;
			}
		}

		public bool StartService(string ServiceName)
		{
			return ChangeState(ServiceName, true);
		}

		public bool StopService(string ServiceName)
		{
			return ChangeState(ServiceName, false);
		}

		private bool ChangeState(string ServiceName, bool Start)
		{
			try
			{
				ServiceController Service = new ServiceController(ServiceName);
				if (Start)
					Service.Start();
				else
					Service.Stop();
				// Waits at most 30 seconds; a timeout, or Start on a service already running,
				// throws and gives false even if the service reaches the state later.
				Service.WaitForStatus(Start ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped,
					TimeSpan.FromSeconds(30));
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Installs an automatically started service that runs CommandLine.
		/// </summary>
		public bool InstallService(string CommandLine, string ServiceName, string DisplayName)
		{
			try
			{
				// Null machine and database names open the local computer's active services
				// database.
				IntPtr Manager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
				if (Manager == IntPtr.Zero)
					return false;

				// CommandLine becomes the binary path as given, so a path with spaces must carry
				// its own quotes; null account and password run the service as LocalSystem.
				IntPtr Service = CreateService(Manager, ServiceName, DisplayName, SERVICE_ALL_ACCESS,
					SERVICE_WIN32_OWN_PROCESS, SERVICE_AUTO_START, SERVICE_ERROR_NORMAL, CommandLine,
					null, IntPtr.Zero, null, null, null);
				// Only success is needed from the new handle, so it is closed at once.
				bool Result = Service != IntPtr.Zero;
				if (Result)
					CloseServiceHandle(Service);
				CloseServiceHandle(Manager);
				return Result;
			}
			catch
			{
				return false;
			}
		}

		public bool UnInstallService(string ServiceName)
		{
			try
			{
				IntPtr Manager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
				if (Manager == IntPtr.Zero)
					return false;

				// DELETE access is enough for DeleteService, which marks the service for removal;
				// it goes once it is stopped and its handles are closed.
				IntPtr Service = OpenService(Manager, ServiceName, DELETE);
				// The && keeps DeleteService from being called with a null handle.
				bool Result = Service != IntPtr.Zero && DeleteService(Service);
				if (Service != IntPtr.Zero)
					CloseServiceHandle(Service);
				CloseServiceHandle(Manager);
				return Result;
			}
			catch
			{
				return false;
			}
		}
	}
}

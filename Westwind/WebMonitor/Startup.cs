using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.ServiceProcess;
using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
	public class Startup
	{
		public Startup()
		{
		}

		public static void RunSplash()
		{
			Splash Splash = new Splash(true);
			Splash.Visible = true;
			Splash.TopMost = true;

			Application.Run( Splash );
		}

		[STAThread]
		static void Main(string[] args) 
		{

			// *** Reset the current app path
			Environment.CurrentDirectory = wwUtils.GetAppStartPath(null);

			// Only args[0] is checked, case-insensitively; any other or missing switch falls
			// through to the desktop window.
			if (args.Length > 0 && args[0].ToLower() == "-trayicon") 
			{
				RunTray();
				return;
			}

			if (args.Length > 0 && args[0].ToLower() == "-service") 
			{
				RunService();
				return;
			}

			RunDesktop();
		}

		static void RunTray() 
		{
			WebMonitorMain WebMonitorMain = new WebMonitorMain(true);
			WebMonitorMain.MinimizeBox = false;

			if ( !UnlockKey.Unlocked )
			{
				// The splash runs its own message loop on a separate thread so it shows while the
				// main form is set up below.
				ThreadStart Start = new ThreadStart(Startup.RunSplash);
				System.Threading.Thread SplashWindow =new System.Threading.Thread(Start);
				SplashWindow.Name = "Splash";

				SplashWindow.Start();			
			}

			// Hide off screen until hide command fires
			WebMonitorMain.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			// Top = 2000 keeps the form off screen during Show(), which is needed before
			// NotifyHideForm can hide it.
			WebMonitorMain.Top = 2000;
			WebMonitorMain.Show();
			// A site list that fails to load shuts the program down while the form loads.
			if (WebMonitorMain.IsDisposed)
				return;
			WebMonitorMain.NotifyHideForm();

			// Reset the window
			WebMonitorMain.Top = 100;
			WebMonitorMain.Left = 150;
			WebMonitorMain.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

			// Application.Run() with no form keeps the loop alive after the main form is hidden.
			Application.Run();

		}

		static void RunDesktop() 
		{
			WebMonitorMain WebMonitorMain = new WebMonitorMain();
			// A site list that fails to load shuts the program down while the form loads.
			if (WebMonitorMain.IsDisposed)
				return;
			WebMonitorMain.Show();
			WebMonitorMain.Activate();
			Application.Run();

		}

		static void RunService() 
		{
			// Any registration other than Service is refused before a service is started.
			if (UnlockKey.RegType != RegTypes.Service) 
			{
				EventLog.WriteEntry("Application", 
					"The Shareware version of Harborview Web Monitor cannot be run as a service",
					EventLogEntryType.Error,
					0);
				return;
			}

			// More than one user Service may run within the Process.
			ServiceBase[] ServicesToRun = new ServiceBase[] 
															{ new WebMonitorService() };
			// ServiceBase.Run blocks until the services stop, so the next line runs only after
			// shutdown.
			ServiceBase.Run(ServicesToRun);

            wwUtils.SetWorkingSet(2000000, 500000);
		}

	}
}

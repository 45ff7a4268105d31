/*
 * Drives an Internet Explorer window through late-bound COM: it creates the browser from its
 * ProgID and reads and writes its members by name through wwUtils. Most members go through
 * Application, which calls IsAlive and runs Load again when the browser is gone, so a closed
 * window is replaced with a new one. Dispose hides the window and releases the COM object.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
	/// <summary>
	/// Summary description for IEAutomation.
	/// </summary>
	public class IEAutomation:IDisposable
	{
		/// <summary>
		/// Typed as object, so every call on it goes through wwUtils by member name.
		/// </summary>
		private  object IE = null;
        private int IEHwnd = 0;

		[DllImport("user32.dll")]
			public static extern int SetForegroundWindow( int hwnd);
	    
		public IEAutomation()
		{			
		}

		public object Application
		{
			get 
			{ 				
				if (!IsAlive())
					Load();
				
				return IE;
			}
		}

		private void Load()
		{
			System.Type oType= System.Type.GetTypeFromProgID("InternetExplorer.Application");
			IE = System.Activator.CreateInstance(oType);
            // Application returns the IE just created, because IsAlive now gets an answer from it.
            // The handle is stored for BringToFront.
            this.IEHwnd = (int) wwUtils.GetProperty(this.Application,"hwnd");
		}
		
		public bool IsAlive()
		{						
			if (IE == null) 
				return false;

			try 
			{
				// Any property read works as a liveness probe: if the read throws, the browser
				// counts as not alive.
				wwUtils.GetProperty(IE,"Top");				
			}
			catch 
			{
				return false;			
			}

			return true;
		}

		public void Navigate(string Url)
		{			
			if (!IsAlive())
			{				
				Load();
                // Only a browser created here is made visible and brought forward. An existing one
                // keeps its state.
                Show();
			}

			wwUtils.CallMethod(this.Application,"Navigate",Url);			            
		}

		public int Top 
		{
			// This getter reads IE directly, as does the Visible getter, so neither one starts a
			// browser.
			get {return (int) wwUtils.GetProperty(IE,"Top");}
			set {wwUtils.SetProperty(this.Application,"Top",value);}
		}

		public int Left
		{
			get {return (int) wwUtils.GetProperty(Application,"Left");}
			set {wwUtils.SetProperty(Application,"Left",value);}
		}
		public int Height
		{
			get {return (int) wwUtils.GetProperty(Application,"Height");}
			set {wwUtils.SetProperty(Application,"Height",value);}
		}
		public int Width
		{
			get {return (int) wwUtils.GetProperty(Application,"Width");}
			set {wwUtils.SetProperty(Application,"Width",value);}
		}
		
		public bool AddressBar
		{
			get {return (bool) wwUtils.GetProperty(Application,"AddressBar");}
			set {wwUtils.SetProperty(Application,"AddressBar",value); }
		}
		public bool Toolbar
		{
			get {return (bool) wwUtils.GetProperty(Application,"Toolbar");}
			set {wwUtils.SetProperty(Application,"Toolbar",value);}
		}
		public bool StatusBar
		{
			get {return (bool) wwUtils.GetProperty(Application,"StatusBar");}
			set {wwUtils.SetProperty(Application,"StatusBar",value);}
		}
		public bool Visible
		{
			get {return (bool) wwUtils.GetProperty(IE,"Visible");}
			set {wwUtils.SetProperty(Application,"Visible",value);}
		}

		public void Show()
		{
			wwUtils.SetProperty(Application,"visible",true);
            this.BringToFront();
		}

		public void BringToFront()
		{
			SetForegroundWindow(IEHwnd);
		}
		
		public void Dispose()
		{
			if (IE != null )
			{
				// Hiding may fail if the window is already closed; release still happens. Both act on
				// IE itself, as Application would start a new browser for a closed one.
				try	{ wwUtils.SetProperty(IE,"Visible",false); } 
				catch {}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(IE);
                // With IE cleared, IsAlive returns false, so the next use of Application loads a
                // new browser.
                IE = null;
			}
		}
	}
}

using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;
using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
    /// <summary>
    /// WebMonitor as a service
    /// </summary>
    public class WebMonitorService : System.ServiceProcess.ServiceBase
    {
        private System.ComponentModel.Container components = null;
        WebMonitorSiteList SiteList = new WebMonitorSiteList();
        
        WebMonitorAddins Addins = new WebMonitorAddins();            


        public WebMonitorService()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            
            if( disposing)
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Fires on start of service
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Sites are loaded before add-ins, because the add-in wiring iterates SiteList.Sites.
            // Events raised before the add-ins load are not seen by them.
            this.StartSiteChecks();
           // A service has no main form, so the add-ins get no IDE.
           Addins.LoadAddIns(SiteList,null);
        }

        protected override void OnStop()
        {
           // Threads are stopped first so that no site event calls into add-ins after their domain
           // has been unloaded.
           SiteList.StopThreads();
           Addins.UnloadAddins();
        }

		
        public void StartSiteChecks()
        {
            // This is a fallback; the field is normally already set by its initializer.
            if (SiteList == null)
            {
                this.SiteList = new WebMonitorSiteList();
            }
            // A site list that fails to load leaves no sites to check.
            if (!SiteList.Load(false))
                return;

            // *** Start the Async operation
            // *** needs to run in own thread!
            SiteList.CheckSitesAsync();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            // 
            // WebMonitorService
            // 
            this.ServiceName = "WebMonitorService";

        }

}

 }

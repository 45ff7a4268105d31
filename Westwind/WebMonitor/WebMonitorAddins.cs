using System;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;

using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
    /// <summary>
    /// Collection of loaded Add-Ins
    /// </summary>
    public class WebMonitorAddins : System.Collections.CollectionBase
    {
        public WebMonitorAddin this[int Index] 
        {
            get { return (WebMonitorAddin)List[Index]; }
            set { List[Index] = value; }
        }

        private AppDomainObjectFactory Factory = null;
        private WebMonitorSiteList SiteList = null;
        public string ErrorMessage = "";

  
        #region Constructors
        public WebMonitorAddins()
        {
        
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Loads an Addin from the addins subdirectory
        /// Looks for DLLs with the proper WebMonitorAddinAttribute.
        /// Returns false if at least one add-in failed
        /// otherwise true
        /// </summary>
        /// <returns></returns>
        public bool LoadAddIns(WebMonitorSiteList SiteList,WebMonitorMain IDE)
        {
            // Reset at the start so the return value reflects only this run.
            ErrorMessage = "";

            this.Clear();
            this.SiteList = SiteList;

            // Make sure we have a dir to start in
            if ( !Directory.Exists("addins") )
                return true;


            Assembly Assembly;
            string[] Files = Directory.GetFiles("addins",@"*.dll");

            // *** Create the App domain object for loading types
            Factory = new AppDomainObjectFactory();

            
            // *** Go through the dlls and run through each .NET Assembly
            foreach (string File in Files)
            {
                Type[] Types;
                try
                {
                    // The assembly is loaded here only to inspect its types and attributes. A file
                    // that fails to load or whose types can't be loaded is recorded and skipped.
                    Assembly = Assembly.LoadFrom (File); 
                    Types = Assembly.GetTypes();
                }
                catch(Exception e) 
                { 
                    ErrorMessage += e.Message + "\r\n";
                    continue;
                }

                foreach(Type AssemblyType in Types)
                {
                    // Inherit is false, so a derived class needs its own attribute. Only the first
                    // attribute's description is used.
                    object[] att = AssemblyType.GetCustomAttributes(typeof(Westwind.WebMonitor.WebMonitorAddinAttribute),false);
                    if (att.Length <= 0)
                        continue;

                    string Description = ((WebMonitorAddinAttribute) att[0]).Description;

                    // *** We have a valid add-In now try to instantiate it through the AppDomain
                    IWebMonitorAddin AddinObject = Factory.CreateObject(Directory.GetCurrentDirectory() + "\\" + File, AssemblyType.FullName) as IWebMonitorAddin ;
                    // Null covers both a failed creation and a type that does not implement
                    // IWebMonitorAddin.
                    if (AddinObject == null)
                    {
                        ErrorMessage += "Couldn't load add-in " + File + "\r\n";
                        continue;
                    }

                    // *** Add this dll & addin info to the list so we can track it
                    this.Add(File,Description,AddinObject);

                        // The service passes null here, so its add-ins keep IDE unset.
                        if (IDE != null)
                        {
                            AddinObject.IDE = IDE;
                        }
                        // OnInit runs before AddinEventType is read below, so the add-in can
                        // choose its events during initialization.
                        AddinObject.OnInit(SiteList);
                   
                        // If we haven't explicitly filtered events - if one is set
                        // we check for events directly
                        if ( (AddinObject.AddinEventType & AddinEventTypes.MessageEvents) != 0)
                        {                            
                            SiteList.WebMonitorMessage += new WebMonitorSiteList.delWebMonitorMessage(AddinObject.OnMessage);
                        }

                        // Handlers are attached only to sites already in the list. Sites added
                        // later receive no add-in handlers.
                        foreach(WebMonitorSite Site in SiteList.Sites)
                        {
                            // Each handler is wired when either AllSiteEvents or its own specific
                            // flag is set.
                            if ( (AddinObject.AddinEventType & AddinEventTypes.AllSiteEvents) != 0 ||
                                (AddinObject.AddinEventType & AddinEventTypes.SiteHttpRequest) != 0 )
                            {
                                Site.OnHttpRequest +=new WebMonitorSite.WebMonitorSiteEventHandler(AddinObject.OnHttpRequest);
                            }

                            if ( (AddinObject.AddinEventType & AddinEventTypes.AllSiteEvents) != 0 ||
                                (AddinObject.AddinEventType & AddinEventTypes.SiteEmail) != 0 )
                            {
                                Site.OnSendEmail +=new WebMonitorSite.WebMonitorSiteEventHandler(AddinObject.OnSendEmail);
                            }
                            if ( (AddinObject.AddinEventType & AddinEventTypes.AllSiteEvents) != 0 ||
                                (AddinObject.AddinEventType & AddinEventTypes.SiteLogError) != 0 )
                            {
                                Site.OnLogError +=new WebMonitorSite.WebMonitorSiteEventHandler(AddinObject.OnLogError);
                            }
                            if ( (AddinObject.AddinEventType & AddinEventTypes.AllSiteEvents) != 0 ||
                                (AddinObject.AddinEventType & AddinEventTypes.SiteLogDetail) != 0 )
                            {
                                Site.OnLogDetail +=new WebMonitorSite.WebMonitorSiteEventHandler(AddinObject.OnLogDetail);
                            }
                        }
                }                    
            }

            // Any error text means at least one file or type failed, even though the other add-ins
            // stay loaded.
            if (ErrorMessage != "")
                return false;

            return true;
        }


        /// <summary>
        /// Releases all loaded add-ins.
        /// </summary>
        public void UnloadAddins()
        {
            foreach(WebMonitorAddin Item in this)
            {
                // The site list outlives the domain, so the handlers that LoadAddIns wired to it
                // and its sites are removed before their proxies become unusable.
                IWebMonitorAddin Addin = Item.Addin;
                SiteList.WebMonitorMessage -= new WebMonitorSiteList.delWebMonitorMessage(Addin.OnMessage);
                foreach(WebMonitorSite Site in SiteList.Sites)
                {
                    Site.OnHttpRequest -= new WebMonitorSite.WebMonitorSiteEventHandler(Addin.OnHttpRequest);
                    Site.OnSendEmail -= new WebMonitorSite.WebMonitorSiteEventHandler(Addin.OnSendEmail);
                    Site.OnLogError -= new WebMonitorSite.WebMonitorSiteEventHandler(Addin.OnLogError);
                    Site.OnLogDetail -= new WebMonitorSite.WebMonitorSiteEventHandler(Addin.OnLogDetail);
                }

                // Disposing must come before the domain is unloaded, because the proxies become
                // unusable once it is gone.
                Item.Addin.Dispose();
            }
                
            this.Clear();

            // Factory stays null when no addins folder existed.
            if (Factory != null)
                Factory.UnloadAppDomain();
        }
        #endregion
        
        #region Collection Members

        public void Add(WebMonitorAddin Addin) 
        {
            List.Add(Addin); 
        }
   
        public void Add(string Filename, string Description, IWebMonitorAddin Addin)
        {
            WebMonitorAddin ai = new WebMonitorAddin();
            ai.Description = Description ;
            ai.Filename = Filename ;
            ai.Addin = Addin;
            List.Add(ai);
        }
        
        #endregion
        
    }
   
}

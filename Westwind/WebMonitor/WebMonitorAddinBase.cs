using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows.Forms;

using Westwind.WebMonitor.Components;

namespace Westwind.WebMonitor
{
    /// <summary>
    /// Base Attribute for a WebMonitor Add in
    /// </summary>
     [AttributeUsage(AttributeTargets.Class)]
    public class WebMonitorAddinAttribute : Attribute
    {
        public string Description = "";

        /// <summary>
        /// New minimal attribute to identify a class as an add-in
        /// </summary>
        /// <param name="Description"></param>
        public WebMonitorAddinAttribute(string Description)
        {
            this.Description = Description;
        }

        public WebMonitorAddinAttribute()
        {
            // Attributes applied without an argument get this fixed text instead of an empty
            // description.
            this.Description = "No Add-in description available.";
        }
        
    }
    
    /// <summary>
    /// Class to store loaded Add-In DLL Info
    /// </summary>
    [Serializable()]	
    public class WebMonitorAddin
    {
        public string Filename="";
        public string Description="";
        public IWebMonitorAddin Addin = null;

    }


    /// <summary>
    /// Base class for add in components.
    /// </summary>
    [Serializable()]
    public class WebMonitorAddinBase : System.MarshalByRefObject,IWebMonitorAddin,IDisposable
    {

        #region private Members
            private WebMonitorMain     m_IDE;

            public AddinEventTypes EventType;
            /// <summary>
            /// Because the default is NoEvents, the loader wires no events unless the add-in sets
            /// flags. The loader reads the flags after OnInit, so setting them there is enough.
            /// </summary>
            private AddinEventTypes m_AddinEventType = AddinEventTypes.NoEvents;
        #endregion

        #region Constructors
        public WebMonitorAddinBase()
        {
        }
        #endregion

        #region Properties
        public WebMonitorMain IDE
        {
            get { return m_IDE; }
            set { m_IDE = value; }
        }

        /// <summary>
        /// Marks which addin events this Addin is monitoring.
        /// This doesn't have to be set - it's ignored if not used.
        /// </summary>
        public AddinEventTypes AddinEventType
        {
            get { return m_AddinEventType; }
            set { m_AddinEventType = value; }
        }   
        #endregion


        #region Methods 

            /// <summary>
            /// Override this method - it is called when
            /// your add-in is loaded.
            /// </summary>
            /// <param name="SiteList"></param>
            public virtual void OnInit(WebMonitorSiteList SiteList)
            {
            }

            /// <summary>
            /// When an add-in is activated it receives a
            /// reference to the current IDE main form.
            /// This function should return true if the
            /// Addin has been successfully activated and 
            /// return false if it has been rejected (and
            /// needs to be removed again).
            /// </summary>
            /// <param name="IDEForm"></param>
            /// <returns></returns>
            public virtual bool Activate(WebMonitorMain IDEForm)
            {
                // The base implementation rejects activation, so an add-in must override this to
                // be accepted.
                return false;
            }


            public virtual void OnMessage(WebMonitorSite Site,string Message,EventMessageId MsgId)
            {
            }

            public virtual bool OnHttpRequest(WebMonitorSite Site)
            {
                return false;
            }
            public virtual bool OnSendEmail(WebMonitorSite Site)
            {
                return false;
            }
            public virtual bool OnRunProcess( WebMonitorSite Site )
            {
                return false;
            }
            public virtual bool OnLogError(WebMonitorSite Site)
            {
                return false;
            }
            public virtual bool OnLogDetail(WebMonitorSite Site)
            {
                return false;
            }


            #region IDisposable Members

            public void Dispose()
            {
                // This only drops the IDE reference. The add-in's domain stays loaded until the
                // factory unloads it.
                IDE = null;
            }

            #endregion

            /// <summary>
            /// A null lease keeps the remoted object alive until its domain is unloaded. Otherwise
            /// the default remoting lease could expire and calls through the proxy would start
            /// failing.
            /// </summary>
            public override object  InitializeLifetimeService()
            {
                return null; // never expire lease
            }

        #endregion

    }
}

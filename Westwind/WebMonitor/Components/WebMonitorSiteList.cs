using System;
using System.IO;
using System.Xml;
using System.Timers;
using System.Web;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Threading;

namespace Westwind.WebMonitor.Components
{
	[ProgIdAttribute("WebMonitor.WebMonitorSiteList")]
	[ClassInterfaceAttribute(ClassInterfaceType.AutoDual)] 
	[ComSourceInterfaces(typeof(IWebMonitorSiteEvents))] 
	public class WebMonitorSiteList : MarshalByRefObject
	{		
		public string FileName;
		public WebMonitorConfig Config;

		public WebMonitorSite[] Sites;

		// *** Array Indexing overrides to make this into a COM
		//     exposable enumerable list
		public WebMonitorSite this[int Index] 
		{		
			get	{ return Sites[Index]; }
			set	{ Sites[Index] = value;  }
		}	

		// *** Array Indexing overrides to make this into a COM
		//     exposable enumerable list
		public WebMonitorSite this[ string SiteId ] 
		{		
			get	{ return GetSite(SiteId);  }
			set	
			{ 
				// If no site has this id, nothing is stored, unlike UpdateSite, which appends.
				for(int lnx=0; lnx < Sites.Length; lnx++)
				{
					if (Sites[lnx] != null && Sites[lnx].SiteId == SiteId)
					{
						Sites[lnx] = value;
						return;
					}
				}
			}
		}	

		public int Count 
		{		
			// This counts array slots, including any null ones left by Load.
			get	{ return Sites.Length; }
		}	

		public string ErrorMsg="";
		public bool Error=false;

		public bool lStopCheckSiteThread = true;  // Thread stuff

		public bool IsNewList = false;

		private string cCodeBase = "";

		public WebMonitorSiteList()
		{			
			// The default file is relative to the working directory, not to the assembly.
			FileName = Environment.CurrentDirectory + @"\WebMonitorSites.Xml";

			cCodeBase = this.GetType().Assembly.CodeBase;
			int lnAt = cCodeBase.LastIndexOf("/");
			if (lnAt > 0)
				cCodeBase = cCodeBase.Substring(0,lnAt+1);
			else
			{
				lnAt = cCodeBase.LastIndexOf(@"\");
				cCodeBase = cCodeBase.Substring(0,lnAt+1);
			}
		}
		
		/// <summary>
		/// Saves a list of Monitor sites to an XML file.
		/// </summary>
		public bool Save()
		{
			XmlTextWriter xtw=null;
			// Reset so the result reflects only this save.
			Error = false;

			try
			{	
				WebMonitorSerializer Serializer = new WebMonitorSerializer();
				Serializer.Sites = Sites;
				Serializer.Config = Config;

				// *** Clear the Last Responses so the XML is not updated
				for(int lnCount = 0; lnCount < Sites.Length; lnCount++)
				{
					if (Sites[lnCount] != null)
						Sites[lnCount].LastResponseText = null;
				}

				XmlSerializer xser = new XmlSerializer( typeof(WebMonitorSerializer) );

				// FileMode.Create truncates an existing file before anything is written.
				Stream Output = new FileStream(FileName,FileMode.Create);
				xtw = new XmlTextWriter(Output, new System.Text.UTF8Encoding());

				xtw.Formatting = System.Xml.Formatting.Indented;
				xtw.IndentChar = ' ';
				xtw.Indentation = 4;

				xser.Serialize(xtw,Serializer);
				xtw.Close();
			}
			catch(Exception e)
			{
				ErrorMsg = e.Message;
				Error=true;
			}
			finally
			{
				if (xtw != null)
					xtw.Close();
			}

			if (Error)
				return false;
			
			return true;
		}


		/// <summary>
		/// Loads the site list.
		/// </summary>
		/// <param name="llCreate">
		/// If true site doesn't exist a new one with the file name will be created. 
		/// </param>
		public bool Load(bool llCreate)
		{		
			if(FileName == null)
			{			
				ErrorMsg = "No file specified...";
				return false;
			}
			
			FileInfo lofInfo = new FileInfo(FileName);
			// *** File is not there: Report an error
			if (!lofInfo.Exists)
			{
				if (!llCreate)
				{
					ErrorMsg = "File " + FileName + " doesn't exist.";
					return false;
				}

				// *** Set up the global objects			
				Config = new WebMonitorConfig();
				// A new list starts with one default site bound to the new Config.
				Sites = new WebMonitorSite[1];
				Sites[0] = new WebMonitorSite(Config);	

				IsNewList = true;

				try
				{
					// This writes the new list to disk, so the file exists on the next Load.
					Save();
					return true;
				}
				catch(Exception)
				{			
					ErrorMsg = "Couldn't open or create " + FileName + ".";
     				return false;
				}
			}
		
		
			XmlReader xtr = null;
			XmlSerializer Serializer=null;
			FileStream Input=null;

			try
			{
				// *** Open our XML file
				Serializer = new XmlSerializer( typeof(WebMonitorSerializer) );
				Input = new FileStream(FileName,FileMode.Open);
				XmlTextReader loReader = new XmlTextReader( Input );
				// With DTDs prohibited and no resolver, the reader fetches no external entities or
				// DTDs referenced by the file.
				loReader.DtdProcessing = DtdProcessing.Prohibit;
				loReader.XmlResolver = null;
				xtr = loReader;

				WebMonitorSerializer ConfigurationObject = (WebMonitorSerializer) Serializer.Deserialize(xtr);

				Config = ConfigurationObject.Config;


				// ** Our deserialzed object is an array so we can just
				//    copy it ... Works thanks to the XmlIncludeAttribute on the class!
				Sites = ConfigurationObject.Sites;
				
				// Each loaded site is given the Config read from the same file.
				for(int lnx=0; lnx < Sites.Length;lnx++)
				{
					if (Sites[lnx] != null)
						Sites[lnx].SetConfig(Config);
				}
			}
			catch(Exception e)
			{
				ErrorMsg = e.Message;
				return false;
			}
			finally
			{
				if (Input != null)
					Input.Close();
				
				if (xtr != null)
					xtr.Close();
			}

			return true;
		}

		/// <summary>
		/// Removes a site from the Site list based on its id.
		/// </summary>
		/// <param name="lcId"></param>
		public bool Remove(string lcId)
		{
			if(Sites == null)
				return false;

			// *** Find the Entry
			int tnLength = Sites.GetLength(0);
			for(int lnx=0; lnx < tnLength; lnx++)
			{
				WebMonitorSite loSite = Sites[lnx];
				if ( loSite == null )
					continue;
				if(loSite.SiteId == lcId)
				{
					// Only the first site with this id is removed. Packing then shrinks Count by
					// one.
					Sites[lnx] = null;	
					PackSites();	
			
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Removes null slots and keeps the order, e.g. [A, null, B] becomes [A, B].
		/// </summary>
		public void PackSites()
		{
			int lnCount=0;
			int lnLength = Sites.GetLength(0);
			// *** Count non-blank
			for(int lnx=0; lnx < lnLength; lnx++)
			{
				if ( Sites[lnx] == null )
					continue;

				lnCount++;
			}
			
			// ** Create new array of right size
			WebMonitorSite[] loNewSiteArray = new WebMonitorSite[lnCount];

			int lnPos=0;
			for(int lnx=0; lnx < lnLength; lnx++)
			{
				if ( Sites[lnx] == null )
					continue;

				loNewSiteArray[lnPos] = Sites[lnx];
				lnPos++;
			}
			Sites = loNewSiteArray;
		}

		/// <summary>
		/// Adds a new Site.
		/// </summary>
		/// <param name="loSite"></param>
		public void Add(WebMonitorSite loSite)
		{
			if(Sites == null)
			{
				Sites = new WebMonitorSite[1];
				Sites[0] = loSite; 
			}
			else
			{
				int tnLength = Sites.GetLength(0);
				// *** Create a new array with one element more
				Array loSites = Array.CreateInstance(typeof(WebMonitorSite),Sites.GetLength(0) + 1);

				// *** Copy the Existing values to it
				Sites.CopyTo(loSites,0);
				loSites.SetValue(loSite,tnLength);                        // Add the new item at the end
				
				Sites = (WebMonitorSite[]) loSites;
			}
		}
		
		public WebMonitorSite GetSite(string lcId)
		{		
			for(int lnx=0; lnx < Sites.GetLength(0); lnx++)
			{
				if ( Sites[lnx] == null )
					continue;
				if(Sites[lnx].SiteId == lcId)
					return Sites[lnx];
			}
			return null;
		}

		public WebMonitorSite GetSiteByName(string Name)
		{		
			for(int lnx=0; lnx < Sites.GetLength(0); lnx++)
			{
				if ( Sites[lnx] == null )
					continue;
				// The match ignores case. A null SiteName or Name throws.
				if(Sites[lnx].SiteName.ToLower() == Name.ToLower() )
					return Sites[lnx];
			}
			return null;
		}


		
		// *** Adds a new or updates existing sites
		public void UpdateSite(WebMonitorSite loSite)
		{
			for(int lnx=0; lnx < Sites.GetLength(0); lnx++)
			{
				if ( Sites[lnx] == null )
					continue;
				if(Sites[lnx].SiteId == loSite.SiteId)
				{
					Sites[lnx] = loSite; 
					return;
				}
			}
			Add(loSite);
		}
		
		public void CheckSites()
		{
			for(int lnx=0; lnx < Sites.Length; lnx++)	
			{
				WebMonitorSite loSite = Sites[lnx];
				if ( loSite == null )
					continue;
				// **** Do this Async...
				if (loSite.RequiresChecking())
					loSite.CheckSiteAsync();
			}
		}
		
		public void CheckSitesAsync()
		{				
			// The flag also means "no loop running". It starts true, so only the first call starts
			// a thread. Later calls return until StopThreads sets it true again.
			if(!lStopCheckSiteThread)
				return;
			
			ThreadStart TStart = new ThreadStart(this.CheckSitesAsyncRun);						 
			Thread CheckThread = new Thread(TStart);
			CheckThread.Name = "SiteListMaster";
			CheckThread.Priority = ThreadPriority.BelowNormal;
			// Cleared before the thread starts, and only here, so a StopThreads call that comes
			// before the thread runs is not undone.
			lStopCheckSiteThread = false;
			CheckThread.Start();
		}
				
		private void CheckSitesAsyncRun()	
		{	
		
			// *** Wire up the Events, once per site however often checks restart
			WebMonitorSite.OnMessageHandler omh = new WebMonitorSite.OnMessageHandler(this.OnMessage);
			for(int lnx=0; lnx < Sites.Length; lnx++)	
				if (Sites[lnx] != null )
				{
					Sites[lnx].OnMessage -= omh;
					Sites[lnx].OnMessage += omh;
				}

			int lnStatMemory = 0;
			// The trim runs on the first pass, while the counter is 0, and then on every 20th
			// pass. With the 1000 ms sleep that is roughly every 20 seconds.
			do  // Repat operation 1 per second
			{
				// The flag is only checked here, once per pass, so a stop request takes effect
				// within about one sleep interval.
				if(lStopCheckSiteThread)
					return;
       			CheckSites();
				Thread.Sleep(1000);

				// *** Limit the memory usage of this app
				if (lnStatMemory % 20 == 0)
				{
					wwUtils.SetWorkingSet( 2000000, 500000 );
					lnStatMemory = 0;
				}
				lnStatMemory++;
			}
			while(true);
		}

		public void StopThreads()
		{
			lStopCheckSiteThread = true;
			// A list whose file failed to load has no site array.
			if (Sites == null)
				return;
			for(int lnx=0; lnx < Sites.Length; lnx++)	
				if (Sites[lnx] != null )
					Sites[lnx].StopThread();
			
		}


		// *************************************************************
		// ***** Class Level Event Declaration
		// *************************************************************
		public delegate void delWebMonitorMessage(WebMonitorSite Site, string Message, EventMessageId Id);
		private delWebMonitorMessage WebMonitorMessageHandlers;
		
		public event delWebMonitorMessage WebMonitorMessage
		{
			// A synchronized instance accessor locks on this object, so add and remove do not
			// interleave.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				WebMonitorMessageHandlers += value;
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				WebMonitorMessageHandlers -= value;
			}
		}
		public void OnMessage( WebMonitorSite Site, string Message, EventMessageId Id)	
		{
			// Messages are dropped while the flag is true. That covers the time before the loop
			// starts as well as after StopThreads.
			if (lStopCheckSiteThread)
                return;
 			
			// Read once, so a handler removed on another thread can't leave it null between the
			// check and the call.
			delWebMonitorMessage Handlers = WebMonitorMessageHandlers;
			if (Handlers!=null)
				Handlers(Site, Message, Id);
		}        
	}

}

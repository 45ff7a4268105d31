/*
 * Creates and configures an IIS virtual directory through ADSI DirectoryEntry objects, and lists
 * the web sites under a server's W3SVC node. Callers set the public fields, then call
 * CreateVirtual, which adds or binds the directory entry into VDir and then calls
 * SaveVirtualDirectory to write path, application, default-document and authentication settings.
 * Failures return false or null and leave a message in ErrorMessage through SetError, which turns
 * null into an empty string.
 */
namespace Westwind.WebMonitor.Components
{
    using System;
    using System.DirectoryServices;
	using System.Collections;

	public class VirtualDirectory
	{

		#region Properties
		public WebServerType ServerType = WebServerType.IIS6;

		// IIS Properties //
		public string Virtual = "";	
		public string FriendlyName = "";
		public string Path	= "";
		/// <summary>
		/// ADSI path of the parent node; CreateVirtual adds Virtual as a child of it.
		/// </summary>
		public string IISPath = "IIS://LOCALHOST/W3SVC/1/ROOT";
		public string ApplicationPool = "";
		public bool AuthNTLM = true;	
		public bool AuthAnonymous = true;
		public bool AuthBasic = true;
		public string DefaultDocuments = "default.htm,default.aspx,default.asp";

		public string DomainName = "localhost";
	

		/// <summary>
		/// Entry that SaveVirtualDirectory writes to; CreateVirtual sets it, so
		/// SaveVirtualDirectory needs CreateVirtual (or another assignment) to run first.
		/// </summary>
		public DirectoryEntry VDir = null;
		public string ErrorMessage = "";
		#endregion

		#region Methods
		public bool CreateVirtual()
		{
			SetError(null);

			DirectoryEntry root = new DirectoryEntry(IISPath);
			if (root == null)
			{
				SetError("Couldn't access root node");
				return false;
			}

			// *** Create the virtual directory
			try  
			{
				VDir = root.Children.Add(Virtual,"IISWebVirtualDir");
			} catch {
				try
				{
					VDir = new DirectoryEntry(IISPath + "/" + Virtual);
				}
				catch 
				{
				}
			}

			if (VDir == null)
			{
				SetError("Couldn't create virtual.");
				root.Close();
				return false;
			}

			// *** Save the root changes
			root.CommitChanges();
			root.Close();

			// *** Save the Virtual Directory
			VDir.CommitChanges();

			// *** Save all the settings info
			return this.SaveVirtualDirectory();
		}

		/// <summary>
		/// Writes the settings into the current Virtual Directory Entry
		/// </summary>
		/// <returns></returns>
		public bool SaveVirtualDirectory()
		{
			// Needs VDir set; if the physical path can't be assigned it returns false with a
			// message before anything else is written.
			PropertyCollection prop = VDir.Properties;                  

			// *** Set the path to the physical folder
			try 
			{
				prop["Path"].Value = Path;
			} 
			catch (Exception e)
			{
				SetError("Invalid Path provided " + e.Message);
				return false;
			}


			// *** Mark as an application
			VDir.Invoke("AppCreate", true);

			// An empty FriendlyName falls back to the virtual name; an empty DefaultDocuments
			// leaves DefaultDoc as it was.
			if (FriendlyName == "")
				VDir.Properties["AppFriendlyName"].Value = Virtual;
			else
				VDir.Properties["AppFriendlyName"].Value = FriendlyName;

			if (DefaultDocuments != "")
				VDir.Properties["DefaultDoc"].Value = DefaultDocuments;

			// AuthFlags is a bit sum of anonymous 1, basic 2 and NTLM 4; e.g. anonymous plus NTLM
			// gives 1 + 4 = 5, and all three give 7.
			int fPermission = 0;
			if (AuthAnonymous)
				fPermission = 1;
			if (AuthBasic)
				fPermission += 2;	 
			if (AuthNTLM)
				fPermission += 4;

			prop["AuthFlags"].Value = fPermission;


			// *** Save it back (always for IIS)
			VDir.CommitChanges();

			return true;
		}

		public bool GetVirtualDirectoryEntry()
		{
			return true;
		}


		public WebSiteEntry[] GetWebSites()
		{		
			string VdirRoot = "IIS://" + DomainName + "/W3SVC";

			DirectoryEntry Root = null;
			
			try
			{
				// The entry binds lazily: RefreshCache opens the root here, where failure is caught.
				Root = new DirectoryEntry(VdirRoot);
				Root.RefreshCache();
			}
			catch 
			{
				SetError("Couldn't access root node");
				return null;
			}

			if (Root == null)
			{
				SetError("Couldn't access root node");
				return null;
			}

	
			ArrayList SiteList = new ArrayList(20);

			PropertyCollection prop;
			
			WebSiteEntry Entry;

			// A child whose ServerComment can't be read or cast to string is skipped, so the
			// result holds only the children that succeeded, in enumeration order.
			foreach (DirectoryEntry Child in Root.Children)
			{
				prop = Child.Properties;
				try
				{
					Entry = new WebSiteEntry();				
					Entry.SiteName = (string) prop["ServerComment"].Value;
					Entry.IISPath = Child.Path;
					SiteList.Add(Entry);
				}
				catch {}
			}
			
			Root.Close();
			WebSiteEntry[] Sites = new WebSiteEntry[SiteList.Count];
			
			for (int x=0; x<SiteList.Count; x++)
				Sites[x]=(WebSiteEntry) SiteList[x];
			
			return Sites;
		}

		protected void SetError(string ErrorMessage)
		{
			if (ErrorMessage == null)
				this.ErrorMessage = "";
			else
				this.ErrorMessage = ErrorMessage;
		}		
		#endregion

	}
}

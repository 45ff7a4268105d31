using System;
using System.Reflection;
using System.Xml.Serialization;

namespace Westwind.WebMonitor.Components
{
/// <summary>
/// This class creates objects from a library in a separate AppDomain.
/// 
/// Use this class as a launcher class only. Call UnloadAppDomain to
/// release the AppDomain and the objects created in it.
/// </summary>
public class AppDomainObjectFactory : MarshalByRefObject
{

        /// <summary>
        /// One domain per factory instance. It is created on the first CreateObject call and
        /// reused, so every object shares it and is released by a single Unload.
        /// </summary>
        private AppDomain LocalAppDomain = null;

        /// <summary>
	/// Attempts to create a class out of a Dll and returns a reference to it.
	/// 
	/// Use this method to return a reference to a class instance of a .NET component
	/// without loading it into the current Appdomain. This function can be called
	/// multiple times.
	/// 
	/// The Assembly should be a fully qualified path.
	/// </summary>
	/// <param name="Assembly">
	/// The path and name of the DLL to be loaded.
	/// </param>
	/// <param name="ClassName">
	/// The fully qualified name of the class to be created.
	/// </param>
	/// <returns>
	/// An object of the appropriate type or null if the object 
	/// could not be loaded.
	/// </returns>
        public object CreateObject(string Assembly,string ClassName)
        {

                // CreateAppDomain returns true as soon as a domain exists. If creation fails it
                // throws rather than returning false.
                if (!CreateAppDomain(null))
                    return null;


            object Object = null;
            try
            {
                // For MarshalByRefObject types, Unwrap returns a proxy while the instance itself
                // lives in LocalAppDomain. Any failure, such as a missing file, an unknown type or
                // no public constructor, is turned into a null result.
                Object = LocalAppDomain.CreateInstanceFrom(Assembly,ClassName).Unwrap();
            }
            catch (Exception) { return null; }

            return Object;
        }

        /// <summary>
        /// Creates a separate application domain. This domain becomes
        /// the host for the objects you create with the CreateObject
        /// methods. This method is called internally.
        /// </summary>
        /// <param name="lcAppDomain"></param>
        private bool CreateAppDomain(string lcAppDomain)
        {

            // Repeated calls reuse the existing domain, and any name passed in is then ignored.
            if (LocalAppDomain != null)
                return true;
            
            // *** Create the new AppDomain and use app settings of current domain            
            // *** Start the Domain off in the current path already
            if (lcAppDomain == null)
                lcAppDomain = "wwReflection" + System.Guid.NewGuid().ToString().GetHashCode().ToString("x");


            // ApplicationBase is set to this process's folder, so the new domain probes for
            // dependencies there.
            AppDomainSetup loAppSetup = new AppDomainSetup();
            loAppSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

            LocalAppDomain = AppDomain.CreateDomain(lcAppDomain,null,loAppSetup);

            return true;
        }

        /// <summary>
	/// Releases an AppDomain that was created and any objects
	/// created from it. Call this method explicitly if you need
	/// to release the AppDomain.
	/// </summary>
        public void UnloadAppDomain()
        {
                if (LocalAppDomain != null)
                {
                    // After Unload, every proxy into that domain throws when called. Resetting to
                    // null lets a later CreateObject build a fresh domain.
                    AppDomain.Unload(LocalAppDomain);
                    LocalAppDomain = null;
                }
        }
	
}

}

using System;
using System.Runtime.InteropServices;

namespace Westwind.wwReflection
{
    [ProgId("wwReflection.AddinFactory")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AddinFactory : MarshalByRefObject
    {
        AppDomain LocalAppDomain = null;

        /// <summary>
        /// Creates an AddinExecution class in a new AppDomain.
        /// As it will be loaded in a self-contained AppDomain it can be unloaded
        /// simply which also solves deployment issues since the DLL can be 
        /// overridden after use.
        /// </summary>
        /// <returns></returns>
        public object CreateAddin()
        {
            # region CreateAppDomain

            if (!CreateAppDomain(null))
                return null;

            object oRefObject = null;

            // *** Tell the other AppDomain to load the assembly
            try
            {
                // Creates the object inside the new domain. Unwrap yields a proxy, so the add-in's
                // assemblies load there rather than here.
                oRefObject = LocalAppDomain.CreateInstance("wwReflection", "Westwind.wwReflection.AddinExecution").Unwrap();
            }
            catch
            {
                // A null return is the only failure signal given to the COM caller.
                return null;
            }

            #endregion
 
            return oRefObject as AddinExecution;
        }

        public void UnloadAddin()
        {
            if (LocalAppDomain != null)
            {
                // Unloading releases the add-in DLL so it can be replaced. Proxies from
                // CreateAddin then throw AppDomainUnloadedException.
                AppDomain.Unload(LocalAppDomain);
                LocalAppDomain = null;
            }
        }

        #region AppDomain Management

        /// <summary>
        /// Creates a new AppDomain for execution of the Addin DLL
        /// </summary>
        /// <param name="lcAppDomain"></param>
        /// <returns></returns>
        private bool CreateAppDomain(string lcAppDomain)
        {
            // A domain left from an earlier CreateAddin is unloaded before it is replaced.
            UnloadAddin();

            if (lcAppDomain == null)
                lcAppDomain = "wwReflection" + Guid.NewGuid().ToString().GetHashCode().ToString("x");

            AppDomainSetup loSetup = new AppDomainSetup();            
            // Shares the caller's base directory so the new domain can resolve the wwReflection
            // assembly.
            loSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

            LocalAppDomain = AppDomain.CreateDomain(lcAppDomain, null, loSetup);

            return true;
        }
        #endregion
    }

}

/*
 * Loads an assembly from a file path, creates an instance of a named type by its default
 * constructor, and calls a named method on it with a wwHelpForm built from Parameter, returning
 * that method's bool result. A failure at any step sets Error and ErrorMessage and returns false
 * instead of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Westwind.wwHelp;

namespace Westwind.wwReflection
{
    [ProgId("wwReflection.AddinExecution")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AddinExecution : MarshalByRefObject
    {
        /// <summary>
        /// These hold the last failure; a later successful Execute does not clear them.
        /// </summary>
        public string ErrorMessage = "";
        public bool Error = false;

        public bool Execute(string AssemblyFile, string Typename, string Method, object Parameter)
        {
            Assembly loAssembly = null;
            
            try
            {
                loAssembly = Assembly.LoadFrom(AssemblyFile);
            }
            catch(Exception e)
            {
                this.Error = true;
                this.ErrorMessage = e.Message;
                return false;
            }

            Type loType = null;
            try
            {
                // Throws on a missing type so the catch reports it, and matches the name ignoring
                // case.
                loType = loAssembly.GetType(Typename, true, true);
            }
            catch (Exception e)
            {
                this.Error = true;
                ErrorMessage = e.Message;
                return false;
            }

            object loAddin = null;
            wwHelpForm lHelp = null;

            try
            {
                loAddin = Activator.CreateInstance(loType);
                // The target method must take one wwHelpForm-compatible argument and return bool,
                // or the invoke or cast throws and false is returned.
                lHelp = new wwHelpForm(Parameter);

                // *** Call the requested addin method
                return (bool)loAddin.GetType().InvokeMember(Method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null, loAddin, new object[]{ lHelp } );
            }
            catch (Exception e)
            {
                this.Error = true;
                this.ErrorMessage = e.Message;
                return false;
            }
            
           
        }
    }
}

using System;

namespace Westwind.wwReflection
{

    /// <summary>
    /// Reflection Info class that is used to hold
    /// an object's properties and methods.
    /// </summary>
	[Serializable]
	public class ObjectEvent
	{
		/// <summary>
		/// Fields start as empty strings, not null. [Serializable] lets instances be copied by
		/// value across AppDomains.
		/// </summary>
		public string cName="";
		public string cType="";
		public string cScope="";
		public bool bStatic= false;
		public bool bReadOnly=false;
		public string cOther="";
		public string cHelpText="";
        public string cRemarks = "";
        public string cExample = "";
        public string cSeeAlso = "";
        public string cSignature = "";
        public string cDeclaringType = "";
    }
}

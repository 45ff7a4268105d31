using System;
using System.Reflection;

namespace Westwind.wwReflection.Tools
{
	/// <summary>
	/// Late-bound access to automation objects. Names match without regard to case, as they do
	/// through COM's IDispatch.
	/// </summary>
	public class wwUtils
	{
		private const BindingFlags ComFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

		public static object GetPropertyCom(object Instance, string Property)
		{
			return Instance.GetType().InvokeMember(Property, ComFlags | BindingFlags.GetProperty,
				null, Instance, null);
		}

		public static void SetPropertyCom(object Instance, string Property, object Value)
		{
			Instance.GetType().InvokeMember(Property, ComFlags | BindingFlags.SetProperty,
				null, Instance, new object[] { Value });
		}

		public static object CallMethodCom(object Instance, string Method, params object[] Parameters)
		{
			return Instance.GetType().InvokeMember(Method, ComFlags | BindingFlags.InvokeMethod,
				null, Instance, Parameters);
		}
	}
}

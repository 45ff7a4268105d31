using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using Westwind.wwHelp;

namespace Westwind.WebMonitor.Components
{
	/// <summary>
	/// Process, browser, help and late-binding helpers used across the monitor.
	/// </summary>
	public class wwUtils
	{
		/// <summary>
		/// Trims the process's working set; ignored where the platform doesn't allow it.
		/// </summary>
		public static void SetWorkingSet(int MaxWorkingSet, int MinWorkingSet)
		{
			try
			{
				Process Current = Process.GetCurrentProcess();
				Current.MinWorkingSet = (IntPtr) MinWorkingSet;
				Current.MaxWorkingSet = (IntPtr) MaxWorkingSet;
			}
			catch {}
		}

		/// <summary>
		/// The folder of the assembly passed (the program's when null), without a trailing
		/// separator.
		/// </summary>
		public static string GetAppStartPath(Assembly StartAssembly)
		{
			if (StartAssembly == null)
				StartAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

			return Path.GetDirectoryName(StartAssembly.Location);
		}

		/// <summary>
		/// Opens a URL in the default browser. False when it can't be started.
		/// </summary>
		public static bool GoUrl(string Url)
		{
			try
			{
				Process.Start(Url);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the help authoring program at the topic of a help keyword ("topic.htm"),
		/// creating it on the first call. False when it can't be started.
		/// </summary>
		public static bool OpenHelpBuilder(ref object HelpBuilder, string Keyword)
		{
			try
			{
				wwHelpForm HelpForm = HelpBuilder == null ? wwHelpForm.CreateInstance() : new wwHelpForm(HelpBuilder);
				if (HelpForm == null)
					return false;

				HelpBuilder = HelpForm.ComInstance;
				HelpForm.Show();
				HelpForm.GoTopic(Path.GetFileNameWithoutExtension(Keyword));
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Text with its line breaks as HTML breaks.
		/// </summary>
		public static string DisplayMemo(string Text)
		{
			if (Text == null)
				return "";
			return Text.Replace("\r\n", "<br />").Replace("\n", "<br />");
		}

		/// <summary>
		/// HTML-encoded text with its line breaks as HTML breaks.
		/// </summary>
		public static string DisplayMemoEncoded(string Text)
		{
			return DisplayMemo(WebUtility.HtmlEncode(Text));
		}

		public static object GetProperty(object Instance, string Property)
		{
			return Westwind.wwReflection.Tools.wwUtils.GetPropertyCom(Instance, Property);
		}

		public static void SetProperty(object Instance, string Property, object Value)
		{
			Westwind.wwReflection.Tools.wwUtils.SetPropertyCom(Instance, Property, Value);
		}

		public static object CallMethod(object Instance, string Method, params object[] Parameters)
		{
			return Westwind.wwReflection.Tools.wwUtils.CallMethodCom(Instance, Method, Parameters);
		}
	}
}

// Example host for wwReflection's add-in runner: it does the help program's part and no more.
// It hands a stand-in of the editor form object to an add-in method, which runs in its own
// AppDomain and reaches the editor through the wwHelpForm wrapper.
using System;
using Westwind.wwHelp;
using Westwind.wwReflection;

namespace AddinExample
{
	/// <summary>
	/// Stand-in for the editor form object that the help program passes to its add-ins.
	/// </summary>
	public class EditorForm : MarshalByRefObject
	{
		public string Caption { get; set; }
		public string LastStatus = "";

		public void StatusMessage(string Message, string Panel, int Percent, string Header)
		{
			LastStatus = Message;
		}
	}

	/// <summary>
	/// The add-in: its method gets the editor wrapped in a wwHelpForm.
	/// </summary>
	public class CaptionAddin
	{
		public bool Run(wwHelpForm Form)
		{
			Form.Caption = Form.Caption + " (checked by add-in in " + AppDomain.CurrentDomain.FriendlyName + ")";
			Form.StatusMessage("Add-in done");
			return true;
		}
	}

	public class Program
	{
		public static void Main()
		{
			EditorForm Editor = new EditorForm();
			Editor.Caption = "Help topic";

			AddinFactory Factory = new AddinFactory();
			AddinExecution Execution = (AddinExecution) Factory.CreateAddin();
			bool Result = Execution.Execute(typeof(Program).Assembly.Location, "AddinExample.CaptionAddin", "Run", Editor);

			Console.WriteLine("Result: " + Result + " " + Execution.ErrorMessage);
			Console.WriteLine("Caption: " + Editor.Caption);
			Console.WriteLine("Status: " + Editor.LastStatus);
			Factory.UnloadAddin();
		}
	}
}

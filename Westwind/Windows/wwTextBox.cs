/*
 * A text box that binds its Text to a named property of an object found by walking a dotted field
 * path from the parent passed to BindData.
 */
using System.Windows.Forms;

namespace Westwind.Windows {
	/// <summary>
	/// Summary description for wwTextBox.
	/// </summary>
	public class wwTextBox : System.Windows.Forms.TextBox, IwwDataControl {


		#region IwwDataControl Members


		public string ControlSourceObject {
			get { return cControlSourceObject;}
			set { cControlSourceObject = value;}
		}
		private string cControlSourceObject = null;

		public string ControlSourceProperty {
			get { return cControlSourceProperty;}
			set { cControlSourceProperty = value;}
		}
		private string cControlSourceProperty = "";
		
		public string BindingProperty {
			get { return cBindingProperty;}
			set { cBindingProperty = value;}
		}
		private string cBindingProperty = "Text";
		
		/// <summary>
		/// Clears any earlier bindings first, so calling again replaces rather than adds one.
		/// </summary>
		public void BindData(object loParent) {
			wwDataControlHelper.ControlBindData(this,loParent,cControlSourceObject,
				cControlSourceProperty,cBindingProperty);
		}

		#endregion
	}
}

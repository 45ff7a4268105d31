/*
 * A check box whose Checked value binds to a member reached from a parent object by a dotted path
 * of fields; a container's FormBindData calls BindData with the root control.
 */
using System.Windows.Forms;


namespace Westwind.Windows {
	/// <summary>
	/// Summary description for wwCheckBox.
	/// </summary>
	public class wwCheckBox : System.Windows.Forms.CheckBox,IwwDataControl {
		#region IwwDataControl Members


		public string ControlSourceObject {
			get { return cControlSourceObject;}
			set { cControlSourceObject = value;}
		}
		/// <summary>
		/// Binding is skipped while this or the source property is null or empty.
		/// </summary>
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
		private string cBindingProperty = "Checked";
		
		public void BindData(object loParent) {
			wwDataControlHelper.ControlBindData(this,loParent,cControlSourceObject,
				cControlSourceProperty,cBindingProperty);
		}

		#endregion
	
	
	}
}

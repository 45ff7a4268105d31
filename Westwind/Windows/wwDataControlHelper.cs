using System;
using System.Windows.Forms;


namespace Westwind.Windows {
	public class wwDataControlHelper {
		// *** Recursive function to drill into members based on a string
		// *** lcProperty
		public static object GetPropertyFromString(object loParent,string lcProperty) {
			int lnAt = 0;
			string lcMainProperty;
			
			// Each call strips one dotted segment, so "Customer.Address.City" resolves Customer,
			// then Address, then City.
			lnAt = lcProperty.IndexOf("."); 
			// Members are read with BindingFlags.GetField, so each segment must name a field; a
			// property name fails here.
			if (lnAt < 0) 
				return loParent.GetType().InvokeMember(lcProperty,
					System.Reflection.BindingFlags.GetField,null,
					loParent,null);
	
			lcMainProperty = lcProperty.Substring(0,lnAt);
			lcProperty = lcProperty.Substring(lnAt+1);
	
			object loObject = loParent.GetType().InvokeMember(lcMainProperty,
				System.Reflection.BindingFlags.GetField,null,
				loParent,null);
	
			// A null intermediate object throws on the next GetType call rather than returning
			// null.
			return GetPropertyFromString(loObject,lcProperty);
		}

		/// <summary>
		/// Searches the container passed and looks for controls that implement
		/// the IwwDataControl interface and then binds them to the object passed.
		/// </summary>
		/// <param name="loContainer">Control to search for controls implementing
		/// the IwwDataControl interface</param>
		public static void FormBindData(Control loContainer) {

			// *** If this function is called internally recursively
			// *** with a user control passed pass the master to it
			_FormBindData(loContainer,loContainer);

		}

		private static void _FormBindData(Control loContainer,Control loMaster) {
			foreach(Control loControl in loContainer.Controls) {
   			    

				// Children are bound before the container itself, and every level receives the
				// same top-level master as the binding root.
				if (loControl.Controls.Count > 0)
					_FormBindData(loControl,loMaster);
				
				if (loControl is IwwDataControl) {
					try {
						// Bound through reflection by name, so the class must keep a public method
						// called BindData taking one object.
						loControl.GetType().InvokeMember("BindData",
							System.Reflection.BindingFlags.InvokeMethod,null,loControl,
							new object[1]{loMaster} );
 				    } catch(Exception) {
						try { 
							// Any binding failure is shown in the control's text instead of
							// stopping the whole form; a failure to set that text is ignored too.
							loControl.Text = "** Field binding Error **";
						} catch(Exception) {
						}
					}
      			}
			}
		}

		/// <summary>
		/// Retrieves data from an object and assigns it to the value property of the source control.
		/// </summary>
		/// <param name="loControl">The source control that data is to be bound to</param>
		/// <param name="loParent">The parent object that a data object is obtained from</param>
		/// <param name="lcControlSourceObject">The object path of the data object. Dot notation</param>
		/// <param name="lcControlSourceProperty">The property path on the object. Dot notation.</param>
		/// <param name="lcBindingProperty">The value property this control should bind to.</param>
		public static void ControlBindData(Control loControl,object loParent,string lcControlSourceObject,
			string lcControlSourceProperty,string lcBindingProperty) {

			// Both paths are required; an unset control is left alone instead of failing.
			if (lcControlSourceObject == null  || lcControlSourceObject.Length == 0 ||
				lcControlSourceProperty == null || lcControlSourceProperty.Length == 0)  
				return;
				
			object loSourceObject = GetPropertyFromString(loParent, lcControlSourceObject);

			if (loSourceObject == null)
				return;

			// Clearing first lets BindData run repeatedly without adding duplicate bindings on the
			// same property.
			loControl.DataBindings.Clear();
			loControl.DataBindings.Add(lcBindingProperty,loSourceObject,lcControlSourceProperty);

		}

	
	}
}

/*
 * Contract for controls bound to members of a parent object.
 */
namespace Westwind.Windows {
	public interface IwwDataControl {
		string ControlSourceObject {get;set;}
		string ControlSourceProperty{get;set;}
		string BindingProperty{get;set;}
		void BindData(object loParent);
	}
}

/*
 * Lets a view forward a mouse-up, identified by a property name.
 */
namespace SignalIslandUi.ViewModelHelpers
{
	public interface IMouseUpViewModelHandler
	{
		void MouseUp(string propertyName);
	}
}

/*
 * Lets a view forward mouse enter, leave and move events tagged by property name, with WPF
 * arguments on moves.
 */
namespace SignalIslandUi.ViewModelHelpers
{
	public interface IMouseMoveViewModelHandler
	{
		void MouseEnter(string propertyName);

		void MouseLeave(string propertyName);

		void MouseMove(string propertyName, object sender, System.Windows.Input.MouseEventArgs e);
	}
}

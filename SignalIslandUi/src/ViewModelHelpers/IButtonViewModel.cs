/*
 * Lets a view forward a button click, identified by a property name string.
 */
namespace SignalIslandUi.ViewModelHelpers
{
    public interface IButtonViewModel
    {
        void ButtonClick(string propertyName);
    }
}

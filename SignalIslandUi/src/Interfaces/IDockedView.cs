namespace SignalIslandUi.Interfaces
{
    /// <summary>
    /// A view shown docked in the main window; it adds nothing to IView.
    /// </summary>
    public interface IDockedView : IView
    {
    }
}

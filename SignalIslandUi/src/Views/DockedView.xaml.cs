namespace SignalIslandUi.Views
{
  using SignalIslandCommon;
  using System.Windows;
  using System.Windows.Controls;
  using SignalIslandUi.Interfaces;
  using SignalIslandUi.Managers;
  using SignalIslandUi.Views;
  using SignalIslandUi.ViewModels;

  /// <summary>
  /// Interaction logic for DockedView.xaml
  /// </summary>
  public partial class DockedView : UserControl
  {
    private DockedViewModel viewModel;

    /// <summary>
    /// Initializes a new instance of the DockedView class.
    /// </summary>
    public DockedView()
    {
      this.InitializeComponent();
      this.InitializeView();
    }

    private void InitializeView()
    {
      // The constructor always calls this method while viewModel is still null, so this guard only
      // matters if InitializeView is called again.
      if (this.viewModel != null)
      {
        // Once a datacontext has been associated with this usercontrol,
        // we don't ever want to change it.
        return;
      }

      // The view model is tied to this control's Dispatcher so that it can post updates to the UI
      // thread.
      this.viewModel = new DockedViewModel(this.Dispatcher);
      this.DataContext = this.viewModel;
    }
  }
}

namespace SignalIslandUi.Views.ErrorViews
{
  using System.Windows;

  /// <summary>
  /// Interaction logic for TurboDisabledWindow.xaml
  /// </summary>
  public partial class TurboDisabledWindow : Window
  {
    /// <summary>
    /// Initializes a new instance of the TurboDisabledWindow class.
    /// </summary>
    public TurboDisabledWindow()
    {
      // Builds the notice window from its XAML; the window has no other state, so closing it
      // through the OK button is the only behaviour it adds.
      this.InitializeComponent();
    }

    /// <summary>
    /// Closes the window when the OK button is clicked.
    /// </summary>
    /// <param name="sender">Event source.</param>
    /// <param name="e">Event arguments.</param>
    private void okButton_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}

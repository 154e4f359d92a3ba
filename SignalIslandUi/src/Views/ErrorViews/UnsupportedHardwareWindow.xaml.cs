namespace SignalIslandUi.Views.ErrorViews
{
  using System.Windows;

  /// <summary>
  /// Interaction logic for UnsupportedHardwareWindow.xaml
  /// </summary>
  public partial class UnsupportedHardwareWindow : Window
  {
    /// <summary>
    /// Initializes a new instance of the UnsupportedHardwareWindow class.
    /// </summary>
    public UnsupportedHardwareWindow()
    {
      // Builds the notice window from its XAML; it holds no state, so closing it through the OK
      // button is all this class adds.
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

/*
 * Code-behind for the graphics-disabled error window; its OK button closes the window, and it
 * holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace SignalIslandUi.Views.ErrorViews
{
    /// <summary>
    /// Interaction logic for GraphicsDisabledWindow.xaml
    /// </summary>
    public partial class GraphicsDisabledWindow : Window
    {
        public GraphicsDisabledWindow()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

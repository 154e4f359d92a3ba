/*
 * Code-behind for the SpeedStep-disabled error window; its OK button closes the window, and it
 * holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace SignalIslandUi.Views.ErrorViews
{
    /// <summary>
    /// Interaction logic for SpeedStepDisabledWindow.xaml
    /// </summary>
    public partial class SpeedStepDisabledWindow : Window
    {
        public SpeedStepDisabledWindow()
        {
            InitializeComponent();
        }

        void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Code-behind for a generic error window: the constructor loads its markup through
 * InitializeComponent, and okButton_Click closes the window whatever the sender.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using SignalIslandUi.ViewModels;
using System.Windows.Interop;
using System.Windows.Threading;

#endregion

namespace SignalIslandUi.Views.ErrorViews
{
    /// <summary>
    /// Interaction logic for GenericErrorWindow.xaml
    /// </summary>
    public partial class GenericErrorWindow : Window
    {
        public GenericErrorWindow()
        {
            this.InitializeComponent();
        }

        void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Code-behind for the package energy saver user control; its only work is loading the control's
 * XAML layout.
 */
using System.Windows.Controls;

namespace SignalIslandUi.Controls
{
    /// <summary>
    /// Interaction logic for PackageEnergySaverControl.xaml
    /// </summary>
    public partial class PackageEnergySaverControl : UserControl
    {
        public PackageEnergySaverControl()
        {
            InitializeComponent();
        }
    }
}

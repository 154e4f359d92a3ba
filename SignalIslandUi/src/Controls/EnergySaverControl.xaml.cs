using System.Windows.Controls;

namespace SignalIslandUi.Controls
{
    /// <summary>
    /// Interaction logic for EnergySaverControl.xaml
    /// </summary>
    public partial class EnergySaverControl : UserControl
    {
        /// <summary>
        /// The XAML is empty, so this control renders nothing.
        /// </summary>
        public EnergySaverControl()
        {
            InitializeComponent();
        }
    }
}

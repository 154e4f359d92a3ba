using SignalIslandUi.Interfaces;
using System.Windows;

namespace SignalIslandUi.Views
{
    /// <summary>
    /// This is a base class for Floating views.
    /// </summary>
    public partial class FloatingViewBase : Window
    {
        public FloatingViewBase(IView view)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the view replaces any content declared in XAML.
            Content = view;
        }
    }
}

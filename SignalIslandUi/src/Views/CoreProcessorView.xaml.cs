/*
 * Docked view showing the processor energy-saver and frequency indicators for a
 * CoreProcessorViewModel. It creates the view model on its own dispatcher. Binding, the first
 * Refresh and the property-change listener are set up only when IsViewAvailable is true, and as
 * shown here that property returns false. Activate and Deactivate resume or suspend the view model
 * and show or collapse the control.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SignalIslandUi.Interfaces;
using SignalIslandUi.ViewModels;

namespace SignalIslandUi.Views
{
  /// <summary>
  /// Interaction logic for CoreProcessorView.xaml
  /// </summary>
  public partial class CoreProcessorView
    : UserControl, IDockedView
  {
    CoreProcessorViewModel viewModel;

    public CoreProcessorView()
    {
      InitializeComponent();
      InitializeView();
    }

    void InitializeView()
    {
      // This guard makes repeated calls do nothing once a view model exists.
      if (viewModel != null)
      {
        return;
      }

      viewModel = new CoreProcessorViewModel(this.Dispatcher);
      if (!((IView)this).IsViewAvailable)
      {
        return;
      }

      DataContext = viewModel;
      Refresh();
      viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
    }

    [SuppressMessage("Microsoft.Portability", "CA1903")]
    void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only energy-saver changes trigger a Refresh, and that Refresh also reevaluates frequency
      // visibility. The call is queued on the control's dispatcher, so it touches the controls on
      // that thread.
      if (String.Equals("IsEnergySaverActive", e.PropertyName))
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { Refresh(); }));
      }
    }
    void Refresh()
    {
      // Hidden keeps the indicator's layout space, while Deactivate collapses the whole control.
      PackageEnergySaverControl.Visibility = viewModel.IsEnergySaverActive ? Visibility.Visible : Visibility.Hidden;
      PackageFrequency.Visibility = viewModel.IsFrequencyDisplayEnabled ? Visibility.Visible : Visibility.Hidden;
    }

    string IView.Name { get { return this.GetType().FullName; } }
    bool IView.IsViewAvailable { get { return false; } }

    [SuppressMessage("Microsoft.Portability", "CA1903")]
    void IView.Activate()
    {
      // The view model resumes before the control is shown. Deactivate suspends it before hiding.
      viewModel.Resume();
      Dispatcher.BeginInvoke(new Action(() => { Visibility = Visibility.Visible; }));
    }

    [SuppressMessage("Microsoft.Portability", "CA1903")]
    void IView.Deactivate()
    {
      viewModel.Suspend();
      Dispatcher.BeginInvoke(new Action(() => { Visibility = Visibility.Collapsed; }));
    }
  }
}

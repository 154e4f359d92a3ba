using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SignalIslandUi.ViewModels;
namespace SignalIslandUi.Views
{
  /// <summary>
  /// Interaction logic for GraphicsMonitor.xaml
  /// </summary>
  public partial class GraphicsMonitor
    : UserControl
  {
    /// <summary>
    /// Null until a PackageViewModel arrives as DataContext; replaced on every DataContext change.
    /// </summary>
    PackageViewModel viewModel;
    public GraphicsMonitor()
    {
      InitializeComponent();
      Initialize();
    }

    void Initialize()
    {
      // Attach DataContext Changed handler in initialize so 
      // the visual studio document well isn't filled with non-constructive exceptions.
      var inDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
      if (!inDesignMode)
      {
        // Hooked only outside the designer, so design-time surfaces never run the view model
        // wiring.
        DataContextChanged += new DependencyPropertyChangedEventHandler(GraphicsMonitorControl_DataContextChanged);
      }
    }

    [SuppressMessage("Microsoft.Portability", "CA1903")]
    void GraphicsMonitorControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Stop listening to old events.
      try { viewModel.PropertyChanged -= new PropertyChangedEventHandler(viewModel_PropertyChanged); }
      catch { }

      // Attempt to get the new view model.
      viewModel = DataContext as PackageViewModel;
      // A DataContext that is not a PackageViewModel leaves the view detached: no handler and no
      // redraw.
      if (viewModel != null)
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { ResetView(); }));
        viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
      }
    }

    [SuppressMessage("Microsoft.Portability", "CA1903")]
    void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the graphics frequency change drives a redraw; the match ignores case.
      if (String.Equals("CurrentGraphicsFrequency", e.PropertyName, StringComparison.OrdinalIgnoreCase))
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { ResetView(); }));
      }
    }

    void ResetView()
    {
      // A redraw queued before the DataContext was cleared finds no view model and does nothing.
      var threadControlViewModel = viewModel == null ? null : viewModel.GraphicsThreadViewModel;
      // A zero maximum would divide by zero, so the opacity is then left unchanged.
      if (threadControlViewModel != null
        && threadControlViewModel.FrequencyManager.MaximumFrequency != 0)
      {
        var intensity = (double)threadControlViewModel.FrequencyManager.CurrentFrequency / (double)threadControlViewModel.FrequencyManager.MaximumFrequency;
        // Opacity runs from 0.4 at zero frequency to 1.0 at the maximum; e.g. 600 of 1200 gives
        // 0.5, so 0.7.
        graphicsThreadControl.Opacity = (0.6 * intensity) + 0.4;
      }
    }
  }
}

/*
 * Combines processor and graphics state into one bindable package view. Outside the designer, it
 * wraps a TurboFrequencyManager keyed "*" and a GraphicsFrequencyManager in two
 * ThreadControlViewModels. Resume runs RefreshProcessor and RefreshGraphics once and then
 * subscribes them to TurboDataChanged and GraphicsDataChanged. Each refresh compares every new
 * value with the stored one and notifies only the properties that changed. Suspend removes both
 * subscriptions and suspends the two thread view models.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using SignalIslandUi.Models;
using SignalIslandUi.Utilities;

namespace SignalIslandUi.ViewModels
{
  internal class PackageViewModel
     : ViewModelBase<PackageViewModel>
  {
    private Dispatcher dispatcher;
    IAppModel appModel;
    IFrequencyManager graphicsManager;
    IFrequencyManager processorManager;

    bool isSpeedStepDisplayEnabled;
    /// <summary>
    /// Frequencies are kept as read from the managers. The processor value is converted only when
    /// formatted, and the graphics value is never converted.
    /// </summary>
    long currentProcessorFrequency;
    long currentGraphicsFrequency;

    public bool IsEnergySaverActive { get; protected set; }

    public bool IsGraphicsAvailable { get; protected set; }

    public bool IsGraphicsSpeedStepActive { get; protected set; }

    public bool IsGraphicsTurboActive { get; protected set; }

    public bool IsProcessorSpeedStepActive { get; protected set; }

    public bool IsProcessorTurboActive { get; protected set; }

    public ThreadControlViewModel ProcessorThreadViewModel { get; protected set; }

    public ThreadControlViewModel GraphicsThreadViewModel { get; protected set; }

    /// <summary>
    /// InvariantCulture with F2 always gives two decimals and a '.' separator.
    /// CoreProcessorViewModel formats in the current culture instead.
    /// </summary>
    public string CurrentProcessorFrequency { get { return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}", ConversionHelper.ChangeUnits(currentProcessorFrequency)); } }

    public string CurrentGraphicsFrequency { get { return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", currentGraphicsFrequency); } }

    public PackageViewModel(Dispatcher dispatcher)
    {
      this.dispatcher = dispatcher;

      // Load today's numbers when not in design mode.
      if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        graphicsManager = new GraphicsFrequencyManager();
        processorManager = new TurboFrequencyManager("*");
        ProcessorThreadViewModel = new ThreadControlViewModel(this.dispatcher)
        {
          FrequencyManager = processorManager
        };
        GraphicsThreadViewModel = new ThreadControlViewModel(this.dispatcher)
        {
          FrequencyManager = graphicsManager
        };
        appModel = IoC.Resolve<IAppModel>();
        InitializeViewModel();
      }
    }

    void InitializeViewModel()
    {
      IsEnergySaverActive = false;
      IsProcessorSpeedStepActive = false;
      IsGraphicsSpeedStepActive = false;
      IsProcessorTurboActive = false;
      IsGraphicsTurboActive = false;
      // Graphics availability is read only here. RefreshGraphics does not update it.
      IsGraphicsAvailable = appModel.GraphicsData.IsDiscreteGraphicsEnabled;
      NotifyPropertyChanged(x => x.IsGraphicsAvailable,
                            x => x.CurrentProcessorFrequency,
                            x => x.IsProcessorSpeedStepActive,
                            x => x.CurrentGraphicsFrequency,
                            x => x.IsGraphicsSpeedStepActive,
                            x => x.IsProcessorTurboActive,
                            x => x.IsGraphicsTurboActive);

      string turboValue;
      IPreferenceManager preferenceManager = IoC.Resolve<IPreferenceManager>();
      preferenceManager.PreferenceChanged += new PreferenceChangedDelegate(prefManager_PreferenceChanged);
      // Boolean.Parse throws on text other than true or false. A missing preference leaves the
      // flag false. A stored "true" disables the SpeedStep display.
      if (preferenceManager.TryRead<string>(PreferenceEnum.Turbo10StyleDisplay, out turboValue))
      {
        isSpeedStepDisplayEnabled = !Boolean.Parse(turboValue);
      }

      Resume();
    }

    private void prefManager_PreferenceChanged(object sender, PreferenceChangedEventArgs e)
    {
      if (String.Equals(e.PreferenceName, PreferenceEnum.Turbo10StyleDisplay, StringComparison.OrdinalIgnoreCase))
      {
        // The new setting takes effect at the next refresh, since nothing is notified here.
        isSpeedStepDisplayEnabled = !Boolean.Parse((string)e.PreferenceValue);
      }
    }

    private void RefreshProcessor()
    {
      // SoldAsFrequency is compared with the manager's raw CurrentFrequency, without ChangeUnits.
      // Equal values count as turbo: with sold 2000 and current 2000, isTurbo is true.
      var isTurbo = appModel.ProcessorInfo.SoldAsFrequency <= processorManager.CurrentFrequency;
      var cpuFrequency = processorManager.CurrentFrequency;
      // The flags are masked by the display setting before the compare, so turning the display
      // off clears a flag that was shown.
      var isSpeedStep = appModel.TurboData.IsSpeedStepActive && isSpeedStepDisplayEnabled;
      var isEnergySaver = appModel.TurboData.IsEnergySaverActive && isSpeedStepDisplayEnabled;
      if (IsProcessorSpeedStepActive != isSpeedStep)
      {
        IsProcessorSpeedStepActive = isSpeedStep;
        NotifyPropertyChanged(x => x.IsProcessorSpeedStepActive);
      }

      if (IsProcessorTurboActive != isTurbo)
      {
        IsProcessorTurboActive = isTurbo;
        NotifyPropertyChanged(x => x.IsProcessorTurboActive);
      }

      // Only a changed raw value raises a change on the formatted CurrentProcessorFrequency
      // string.
      if (currentProcessorFrequency != cpuFrequency)
      {
        currentProcessorFrequency = cpuFrequency;
        NotifyPropertyChanged(x => x.CurrentProcessorFrequency);
      }

      if (IsEnergySaverActive != isEnergySaver)
      {
        IsEnergySaverActive = isEnergySaver;
        NotifyPropertyChanged(x => x.IsEnergySaverActive);
      }
    }

    private void RefreshGraphics()
    {
      // Graphics turbo is judged against the manager's own BaseFrequency, not against processor
      // data.
      var isTurbo = graphicsManager.BaseFrequency <= graphicsManager.CurrentFrequency;
      var graphicsFrequency = graphicsManager.CurrentFrequency;
      // The graphics SpeedStep flag comes from the turbo result, not from TurboData. It is
      // therefore never set while graphics is below its base frequency.
      var isSpeedStep = isTurbo && isSpeedStepDisplayEnabled;
      if (IsGraphicsSpeedStepActive != isSpeedStep)
      {
        IsGraphicsSpeedStepActive = isSpeedStep;
        NotifyPropertyChanged(x => x.IsGraphicsSpeedStepActive);
      }

      if (IsGraphicsTurboActive != isTurbo)
      {
        IsGraphicsTurboActive = isTurbo;
        NotifyPropertyChanged(x => x.IsGraphicsTurboActive);
      }

      if (currentGraphicsFrequency != graphicsFrequency)
      {
        currentGraphicsFrequency = graphicsFrequency;
        NotifyPropertyChanged(x => x.CurrentGraphicsFrequency);
      }
    }

    public override void Resume()
    {
      // This view model and both thread view models are suspended, then refreshed once so the
      // bindings start from current values, then subscribed, and the threads resumed last.
      TrySuspend();
      ProcessorThreadViewModel.TrySuspend();
      GraphicsThreadViewModel.TrySuspend();
      RefreshProcessor();
      RefreshGraphics();
      appModel.TurboDataChanged += new ModelChangedDelegate(RefreshProcessor);
      appModel.GraphicsDataChanged += new ModelChangedDelegate(RefreshGraphics);
      ProcessorThreadViewModel.Resume();
      GraphicsThreadViewModel.Resume();
    }

    public override void Suspend()
    {
      ProcessorThreadViewModel.Suspend();
      GraphicsThreadViewModel.Suspend();
      // These removals match the Resume subscriptions because delegates compare by target and
      // method.
      appModel.TurboDataChanged -= new ModelChangedDelegate(RefreshProcessor);
      appModel.GraphicsDataChanged -= new ModelChangedDelegate(RefreshGraphics);
    }
  }
}

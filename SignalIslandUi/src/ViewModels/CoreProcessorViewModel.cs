/*
 * Exposes processor frequency, SpeedStep, turbo and energy-saver state for binding. Outside the
 * designer, the constructor resolves IAppModel and creates one ThreadControlViewModel per entry
 * returned by GetProcessorFrequencies. Each of these gets a TurboFrequencyManager keyed by its
 * index. The Turbo10StyleDisplay preference is stored inverted in isSpeedStepDisplayEnabled.
 * Resume subscribes to TurboDataChanged, and each change then recomputes the flags and notifies
 * the bindings. Suspend undoes the subscription.
 */
using System;
using System.Collections.ObjectModel;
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
  internal class CoreProcessorViewModel
   : ViewModelBase<CoreProcessorViewModel>
  {
    IAppModel appModel;
    Dispatcher dispatcher;
    /// <summary>
    /// Holds the inverse of the Turbo10StyleDisplay preference. It masks the SpeedStep and
    /// energy-saver flags.
    /// </summary>
    bool isSpeedStepDisplayEnabled;
    /// <summary>
    /// Holds SoldAsFrequency after ChangeUnits. It is reread on every turbo update, because turbo
    /// and frequency display are both judged against it.
    /// </summary>
    double baseFrequency;

    public double CurrentFrequency { get; protected set; }

    public string CurrentFrequencyString
    {
      get { return String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", CurrentFrequency); }
    }

    public bool IsSpeedStepActive { get; protected set; }

    public bool IsEnergySaverActive { get; protected set; }

    /// <summary>
    /// For example, with a base of 2.0 and a current value of 1.8, the frequency is hidden. It is
    /// also hidden whenever energy saver is active.
    /// </summary>
    public bool IsFrequencyDisplayEnabled { get { return !IsEnergySaverActive && CurrentFrequency >= baseFrequency; } }

    public bool IsTurboBoostActive { get; protected set; }

    public ObservableCollection<ThreadControlViewModel> ThreadCollection { get; protected set; }

    public CoreProcessorViewModel(Dispatcher dispatcher)
    {
      this.dispatcher = dispatcher;
      ThreadCollection = new ObservableCollection<ThreadControlViewModel>();
      isSpeedStepDisplayEnabled = false;

      // Load today's numbers when not in design mode.
      if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        appModel = IoC.Resolve<IAppModel>();
        InitializeViewModel();
      }
    }

    void InitializeViewModel()
    {
      IsSpeedStepActive = false;
      IsTurboBoostActive = false;
      IsEnergySaverActive = false;
      NotifyPropertyChanged(x => x.IsSpeedStepActive,
                            x => x.IsTurboBoostActive,
                            x => x.IsEnergySaverActive,
                            x => x.IsFrequencyDisplayEnabled);

      // populate our counters with the processor package we have
      ThreadCollection.Clear();
      // Thread i gets a manager keyed by its index formatted in the current culture: "0", "1" and
      // so on.
      for (var i = 0; i < appModel.GetProcessorFrequencies().Count; i++)
      {
        ThreadCollection.Add(new ThreadControlViewModel(dispatcher)
        {
          FrequencyManager = new TurboFrequencyManager(i.ToString(System.Globalization.CultureInfo.CurrentCulture))
        });
      }

      string turboValue;
      IPreferenceManager preferenceManager = IoC.Resolve<IPreferenceManager>();
      preferenceManager.PreferenceChanged += new PreferenceChangedDelegate(prefManager_PreferenceChanged);
      // A stored "true" becomes false and a stored "false" becomes true. A missing preference
      // leaves the field false. An unparsable one also leaves it false, because bool.TryParse
      // writes false when it fails.
      if (preferenceManager.TryRead<string>(PreferenceEnum.Turbo10StyleDisplay, out turboValue)
        && bool.TryParse(turboValue, out isSpeedStepDisplayEnabled))
      {
        isSpeedStepDisplayEnabled = !isSpeedStepDisplayEnabled;
      }

      baseFrequency = ConversionHelper.ChangeUnits(appModel.ProcessorInfo.SoldAsFrequency);
      Resume();
    }

    void prefManager_PreferenceChanged(object sender, PreferenceChangedEventArgs e)
    {
      if (String.Equals(e.PreferenceName, PreferenceEnum.Turbo10StyleDisplay, StringComparison.OrdinalIgnoreCase))
      {
        // No property change is raised here, so the new setting shows up only at the next turbo
        // update.
        isSpeedStepDisplayEnabled = !Boolean.Parse((string)e.PreferenceValue);
      }
    }

    void appModel_TurboDataChanged()
    {
      var currentFrequency = ConversionHelper.ChangeUnits(appModel.TurboData.CurrentFrequency);
      baseFrequency = ConversionHelper.ChangeUnits(appModel.ProcessorInfo.SoldAsFrequency);
      // The frequency is notified only when it changes, but the flags below are re-notified on
      // every update.
      if (CurrentFrequency != currentFrequency)
      {
        CurrentFrequency = currentFrequency;
        NotifyPropertyChanged(x => x.CurrentFrequency,
                              x => x.CurrentFrequencyString);
      }
      IsSpeedStepActive = appModel.TurboData.IsSpeedStepActive && isSpeedStepDisplayEnabled;
      // At or above the rated frequency counts as turbo, as in the package view model.
      IsTurboBoostActive = CurrentFrequency >= baseFrequency;
      IsEnergySaverActive = appModel.TurboData.IsEnergySaverActive && isSpeedStepDisplayEnabled;
      NotifyPropertyChanged(x => x.IsSpeedStepActive,
                            x => x.IsTurboBoostActive,
                            x => x.IsFrequencyDisplayEnabled,
                            x => x.IsEnergySaverActive);
    }

    public override void Resume()
    {
      foreach (var item in ThreadCollection)
      {
        item.TrySuspend();
      }

      // Suspending first and computing once before subscribing means the properties are current
      // when the threads resume.
      TrySuspend();
      appModel_TurboDataChanged();
      appModel.TurboDataChanged += new ModelChangedDelegate(appModel_TurboDataChanged);

      foreach (var item in ThreadCollection)
      {
        item.Resume();
      }
    }

    public override void Suspend()
    {
      foreach (var item in ThreadCollection)
      {
        item.Suspend();
      }
      // Removing a freshly created delegate works because delegates compare by target and method.
      appModel.TurboDataChanged -= new ModelChangedDelegate(appModel_TurboDataChanged);
    }
  }
}

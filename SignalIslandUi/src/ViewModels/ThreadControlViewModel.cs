using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Threading;
using SignalIslandUi.Enumerations;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using SignalIslandUi.Utilities;
using SignalIslandCommon;
using SignalIslandUi.Models;

namespace SignalIslandUi.ViewModels
{
    /// <summary>
    /// Implementes view model per core.
    /// </summary>
    internal class ThreadControlViewModel : ViewModelBase<ThreadControlViewModel>
    {
        #region Fields

        /// <summary>
        /// Floor for the non-turbo bar, so it never draws fully empty. It is also the starting
        /// value, shown before the first refresh.
        /// </summary>
        const Double MINDISPLAYUTILIZATION = 0.05;

        /// <summary>
        /// The Window's Dispatcher.
        /// </summary>
        Dispatcher dispatcher;

        IAppModel appModel;

        IFrequencyManager frequencyManager;

        #endregion

        #region Properties
        /// <summary>
        /// Gets the AnimationDuration property for which these metrics apply
        /// </summary>
        public TimeSpan AnimationDuration { get; protected set; }

        /// <summary>
        /// BaseFrequency of the core that this view model represents.
        /// </summary>
        public Double BaseFrequency { get; protected set; }

        public String CurrentCore
        {
            get
            {
                return frequencyManager.Core;
            }
        }

        public CoreType CurrentCoreType
        {
            get
            {
                // Anything else, including a null manager, is reported as CPU.
                if (frequencyManager is GraphicsFrequencyManager)
                {
                    return CoreType.Graphics;
                }

                return CoreType.CPU;
            }
        }

        /// <summary>
        /// Current non-turbo utilization of the core.
        /// </summary>
        public Double CurrentNonTurboUtilization { get; protected set; }

        /// <summary>
        /// Current turbo utilization of the core.
        /// </summary>
        public Double CurrentTurboUtilization { get; protected set; }

        /// <summary>
        /// Current frequency at which the core is running.
        /// </summary>
        public Double CurrentFrequency { get; protected set; }

        public IFrequencyManager FrequencyManager
        {
            get
            {
                return frequencyManager;
            }
            set
            {
                // Assigning a manager refreshes at once. Null leaves the frequency values as they
                // were.
                frequencyManager = value;
                Refresh();
            }
        }

        public Boolean IsEnergySaverActive { get; protected set; }

        public Boolean IsSpeedStepDisplayEnabled { get; protected set; }

        /// <summary>
        /// Maximum Frequency of the core that this view model represents.
        /// </summary>
        public Double MaximumFrequency { get; protected set; }

        /// <summary>
        /// Min frequency of the core that this view model represents.
        /// </summary>
        public Double MinimumFrequency { get; protected set; }

        #endregion

        Object semaphor = new Object();

        public ThreadControlViewModel(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;

            frequencyManager = null;
            // Starts at the floor rather than zero so the bar shows before live data arrives.
            CurrentNonTurboUtilization = MINDISPLAYUTILIZATION;
            CurrentTurboUtilization = 0.0;

            InitializeViewModel();
        }

        private void InitializeViewModel()
        {
            if (appModel == null)
            {
                appModel = IoC.Resolve<IAppModel>();
            }

            var preferenceManager = IoC.Resolve<IPreferenceManager>();
            preferenceManager.PreferenceChanged += prefManager_PreferenceChanged;

            // Must be an invariant-culture number, e.g. "250" gives 250 ms. Anything unparsable
            // throws. Negative values become zero.
            var animationDuration = Double.Parse(preferenceManager.Read<String>(PreferenceEnum.AnimationDuration), CultureInfo.InvariantCulture);
            AnimationDuration = TimeSpan.FromMilliseconds(animationDuration < 0.0 ? 0.0 : animationDuration);

            //Read the speedstep status only for the first time. 
            String turbo10StyleDisplayString;
            // If the preference is absent, IsSpeedStepDisplayEnabled stays false. Its meaning is
            // the inverse of Turbo10StyleDisplay.
            if (preferenceManager.TryRead<String>(PreferenceEnum.Turbo10StyleDisplay, out turbo10StyleDisplayString))
            {
                IsSpeedStepDisplayEnabled = !Boolean.Parse(turbo10StyleDisplayString);
            }

            //Update the NonTurbo/Turbo utilization values with the first default value so that we dont see the Turbo number bar for few seconds.
            NotifyPropertyChanged(x => x.AnimationDuration, x => x.IsSpeedStepDisplayEnabled, x => x.CurrentNonTurboUtilization, x => x.CurrentTurboUtilization);

            Resume();
        }

        void prefManager_PreferenceChanged(object sender, PreferenceChangedEventArgs e)
        {
            // The name match ignores case. The value must be the string "true" or "false", or the
            // cast or parse throws.
            if (String.Equals(e.PreferenceName, PreferenceEnum.Turbo10StyleDisplay, StringComparison.OrdinalIgnoreCase))
            {
                IsSpeedStepDisplayEnabled = !Boolean.Parse((String)e.PreferenceValue);
                NotifyPropertyChanged(x => x.IsSpeedStepDisplayEnabled);
            }
        }

        void Refresh()
        {
            // Limits are published before CurrentFrequency, so bindings see the new range when the
            // current value notifies.
            UpdateSpeedStep();
            UpdateBaseFrequency();
            UpdateMinimumFrequency();
            UpdateMaxFrequency();
            UpdateCurrentFrequency();
        }

        private void UpdateBaseFrequency()
        {
            if (frequencyManager == null)
            {
                return;
            }

            var baseFreq = ConversionHelper.ChangeUnits(frequencyManager.BaseFrequency);
            if (BaseFrequency != baseFreq)
            {
                BaseFrequency = baseFreq;
                NotifyPropertyChanged(x => x.BaseFrequency);
            }
        }

        private void UpdateMinimumFrequency()
        {
            if (frequencyManager == null)
            {
                return;
            }

            if (MinimumFrequency != ConversionHelper.ChangeUnits(frequencyManager.MinimumFrequency))
            {
                MinimumFrequency = ConversionHelper.ChangeUnits(frequencyManager.MinimumFrequency);
                NotifyPropertyChanged(x => x.MinimumFrequency);
            }
        }

        private void UpdateMaxFrequency()
        {
            if (frequencyManager == null)
            {
                return;
            }

            if (MaximumFrequency != ConversionHelper.ChangeUnits(frequencyManager.MaximumFrequency))
            {
                MaximumFrequency = ConversionHelper.ChangeUnits(frequencyManager.MaximumFrequency);
                NotifyPropertyChanged(x => x.MaximumFrequency);
            }
        }

        private void UpdateCurrentFrequency()
        {
            if (frequencyManager == null)
            {
                return;
            }

            // Convert.ToInt64 rounds to a whole number, so fractional differences do not count as
            // a change.
            var currentFreq = Convert.ToInt64(ConversionHelper.ChangeUnits(CurrentFrequency, DisplayTypeEnumeration.MHz));
            var newCurrentFrequency = ConversionHelper.ChangeUnits(frequencyManager.CurrentFrequency);

            if (currentFreq != frequencyManager.CurrentFrequency)
            {
                CurrentFrequency = newCurrentFrequency;
                // Both utilizations are recomputed only when the frequency changes.
                CurrentTurboUtilization = CalculateTurboUtilization();
                CurrentNonTurboUtilization = CalculateSpeedstepUtilization();

                //Fire events manually because i don't want to fire unnecessary events for values that did not change.
                NotifyPropertyChanged(x => x.CurrentFrequency);
                NotifyPropertyChanged(x => x.CurrentTurboUtilization);
                NotifyPropertyChanged(x => x.CurrentNonTurboUtilization);
            }
        }

        private void UpdateSpeedStep()
        {
            // Energy-saver state is shown only while the SpeedStep display is enabled;
            // otherwise it is held false.
            var isEnergySaverActive = IsSpeedStepDisplayEnabled ? appModel.TurboData.IsEnergySaverActive : false;
            if (IsEnergySaverActive != isEnergySaverActive)
            {
                IsEnergySaverActive = isEnergySaverActive;
                NotifyPropertyChanged(x => x.IsEnergySaverActive);
            }
        }

        /// <summary>
        /// Uses the manager's live frequency, not the stored CurrentFrequency.
        /// </summary>
        private Double CalculateSpeedstepUtilization()
        {
            return CalculateSpeedstepUtilization(frequencyManager, ConversionHelper.ChangeUnits(frequencyManager.CurrentFrequency, DisplayTypeEnumeration.GHz));
        }

        /// <summary>
        /// One of the key parts of this porgram is to convert current Frequency to utilization.
        /// This is done by using the formula. U - Utilization, T - Target Frequency, L - Lowest Frequecy, H - Highest Frequency ---- U = (T - L) / (H - L)
        /// </summary>
        /// <returns>Current Utilization.</returns>
        private Double CalculateTurboUtilization()
        {
            return CalculateTurboUtilization(FrequencyManager, ConversionHelper.ChangeUnits(frequencyManager.CurrentFrequency, DisplayTypeEnumeration.GHz));
        }

        /// <summary>
        /// Calculate the Target core speedstep utilization.
        /// </summary>
        /// <param name="manager">The core.</param>
        /// <param name="targetFrequency">The target non-turbo frequency.</param>
        /// <returns>the target core speedstep utilization.</returns>
        public Double CalculateSpeedstepUtilization(IFrequencyManager manager, Double targetFrequency)
        {
            // U = (freq - min) / (base - min), clamped to [0.05, 1]. With min 800, base 2000 and
            // freq 1400, U = 600 / 1200 = 0.5.
            Double freq = ConversionHelper.ChangeUnits(targetFrequency, DisplayTypeEnumeration.MHz);
            Double divisor = Convert.ToDouble(manager.BaseFrequency - manager.MinimumFrequency);

            // A base at or below the minimum leaves no range, so the bar is drawn full.
            if (divisor <= 0)

                return 1.0;

            Double util = (Convert.ToDouble(freq - manager.MinimumFrequency) / divisor);

            return MathExtensions.Bound(MINDISPLAYUTILIZATION, 1.0, util);
        }

        /// <summary>
        /// Calculate the Target core Turbo utilization.
        /// </summary>
        /// <param name="manager">The core</param>
        /// <param name="targetFrequency">The target turbo frequency</param>
        /// <returns>The target core turbo utilization.</returns>
        public Double CalculateTurboUtilization(IFrequencyManager manager, Double targetFrequency)
        {
            // U = (freq - base) / (max - base), clamped to [0, 1]. With base 2000, max 3000 and
            // freq 2500, U = 0.5. A freq below base clamps to 0.
            var freq = ConversionHelper.ChangeUnits(targetFrequency, DisplayTypeEnumeration.MHz);

            var divisor = manager.MaximumFrequency - manager.BaseFrequency;

            // A maximum at or below base means no turbo range, so the turbo bar stays empty.
            if (divisor <= 0)
                return 0;

            var target = freq - manager.BaseFrequency;
            var util = (0.0 == divisor) ?
                            0.0 :
                            (target / divisor);

            return MathExtensions.Bound(0.0, 1.0, util);
        }

        public override void Resume()
        {
            //Unsubscribe all model changed events.
            TrySuspend();

            //Set animation duration to 0.0, so that the new syncronous update calls are executed quickly because the property is bound to UI and responds to UI events.
            var currentAnimationDuration = AnimationDuration;
            // The original duration is restored after Refresh. Model events are subscribed only
            // afterwards, so none can run Refresh while the duration is zero.
            AnimationDuration = TimeSpan.FromMilliseconds(0);
            Refresh();
            AnimationDuration = currentAnimationDuration;

            appModel.ProcessorInfoChanged += Refresh;
            appModel.TurboDataChanged += Refresh;
        }

        public override void Suspend()
        {
            // Removing a handler that is not attached has no effect, so repeated Suspend calls are
            // harmless.
            appModel.ProcessorInfoChanged -= Refresh;
            appModel.TurboDataChanged -= Refresh;
        }
    }
}

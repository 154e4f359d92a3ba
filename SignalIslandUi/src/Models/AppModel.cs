/*
 * Polls a turbo data service on a dedicated thread and publishes processor, turbo and graphics
 * snapshots through change events. StartData starts the thread. PumpData opens a service session,
 * starts a CoalescingTimer at the configured poll period, and then blocks until StopData signals
 * the stop event; after that it disposes the timer and closes the session. Each timer tick reads
 * processor attributes and then graphics attributes. Setting each snapshot property raises its
 * event synchronously from the timer callback, not on the UI thread. The frequency history is
 * guarded by DataLock and handed out only as copies.
 */
namespace SignalIslandUi.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SignalIslandUi.Interfaces;
    using System.Threading;
    using System.Diagnostics;
    using SignalIslandUi.Utilities;
    using SignalIslandCommon;

    internal class AppModel : IAppModel
    {
        #region fixed variables

        private const short SANITY_MAX_THREADS = 32;

        private const double SANITY_HCF = 1000;

        private const double SANITY_FREQUENCY = 10000;

        private const short SANITY_MAX_NUM_BINS = 1000;

        private const int SANITY_GFX_FREQ_MAX = 100 * 1000;

        private TurboComService TurboBoostService;

        /// <summary>
        /// Sizes the buffer that GetProcessorFrequency fills; only the first
        /// currentCachedFreqHistory entries are read back.
        /// </summary>
        private const short HARD_CODED_MAX_THREADS_IN_SERVICE = 32;

        /// <summary>
        /// Relative tolerance for treating the highest cached frequency as the minimum speed step.
        /// For example, with a minimum of 800 and a maximum of 805, |805-800|/800 = 0.00625, which
        /// is no more than 0.01, so speed step counts as active.
        /// </summary>
        private const double SPEED_STEP_ROUNDING_THRESHOLD = 0.01;

        #endregion

        /// <summary>
        /// These three fields are views of the single TurboComService object created in PumpData.
        /// The third is cast with "as", so it stays null if the object does not implement
        /// ITurboData3.
        /// </summary>
        ITurboData TurboDataSource = null;

        ITurboData2 TurboDataSource2 = null;
        ITurboData3 TurboDataSource3 = null;

        /// <summary>
        /// Session handle from OpenTurboBoostSession; it is passed to the per-session calls and
        /// closed in PumpData's finally block.
        /// </summary>
        private uint TurboBoostDataSourceSessionId = UInt32.MinValue;
  
        #region instance members

        /// <summary>
        /// Created in StartData before the thread starts, because PumpData waits on it and StopData
        /// sets it.
        /// </summary>
        AutoResetEvent DataStoppedEvent;

        public event ModelChangedDelegate ProcessorInfoChanged;
        public event SignalIslandCommon.Interfaces.ThreadExceptionDelegate ExceptionWasThrownOnThread;
        public event ModelChangedDelegate TurboDataChanged;
        public event ModelChangedDelegate GraphicsDataChanged;

        #endregion

        #region instance variables

        /// <summary>
        /// Guards ProcessorFrequencies, which the timer callback rebuilds while callers of
        /// GetProcessorFrequencies may be copying it.
        /// </summary>
        private object DataLock = new object();
        private GraphicsDataRaw _GraphicsData;
        private TurboDataRaw _TurboData;
        private ProcessorInfoRaw _ProcessorInfo;
        private List<long> ProcessorFrequencies = new List<long>();
        private string CpuIdBrandString { get; set; } 

        #endregion

        #region constructor

        /// <summary>
        /// The thread is only created here; nothing runs until StartData calls Start.
        /// </summary>
        public AppModel()
        {
            /* Setup the Acquisition Thread */
            DataThread = new System.Threading.Thread(new ThreadStart(PumpData));
            DataThread.Name = "TurboDataPumpThread";
        }

        #endregion

        /// <summary>
        /// True while the stored processor info has no name. It gates the one-time brand string and
        /// PCI lookups in GetProcessorAttributes.
        /// </summary>
        private bool IsModelStarting { get { return _ProcessorInfo.ProcessorName == null; } }
        
        /// <summary>
        /// Each setter stores the snapshot first and then raises its event, so handlers that read
        /// the getter see the new value.
        /// </summary>
        public GraphicsDataRaw GraphicsData
        {
            get { return _GraphicsData; }
            private set
            {
                _GraphicsData = value;
                if (GraphicsDataChanged != null) GraphicsDataChanged();
            }
        }


        public TurboDataRaw TurboData
        {
            get { return _TurboData; }
            private set
            {
                _TurboData = value;
                if (TurboDataChanged != null) TurboDataChanged();
            }
        }

        public ProcessorInfoRaw ProcessorInfo
        {
            get { return _ProcessorInfo; }
            private set
            {
                _ProcessorInfo = value;
                if (ProcessorInfoChanged != null) ProcessorInfoChanged();
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while the next tick
        /// clears and refills the original.
        /// </summary>
        public List<long> GetProcessorFrequencies()
        {
            List<long> returnedList;
            lock (DataLock)
            {
                returnedList = new List<long>(ProcessorFrequencies);
            }

            return returnedList;
        }

        CoalescingTimer coalescingTimer;

        Thread DataThread;

        /// <summary>
        /// DataThread is cleared only when PumpData exits, so this check throws once a previous run
        /// has ended.
        /// </summary>
        public void StartData()
        {
            Logging.LogInfo("AppModel.StartData( )");
            if (DataThread == null) throw new InvalidOperationException("Data is already running");
            DataStoppedEvent = new AutoResetEvent(false);
            DataThread.Start();
        }

        /// <summary>
        /// Only signals the event; the timer disposal and session close happen afterwards on the
        /// data thread.
        /// </summary>
        public void StopData()
        {
            Logging.LogInfo("AppModel.StopData( )");
            if (DataThread == null) throw new InvalidOperationException("Data is already stopped");
            DataStoppedEvent.Set();
        }

        private void GetProcessorAttributes()
        {
            double minSpeedStep;
            uint processorId;
            double curProcSpeed;
            double baseProcFrequency;
            uint maxNumBins;
            uint maxNumThreads;
            ushort supportsTurboBoost;
            ushort turboBoostEnabled;
            uint actualNumBins;
            double hcFrequency;
            uint actualNumThreads;
            double[] frequencyArray = new double[HARD_CODED_MAX_THREADS_IN_SERVICE];
            uint currentCachedFreqHistory;

            bool activeSpeedStep = false;
            // Supplies the actual bin and thread counts for the session; the counts are used only
            // in the log line and TurboData.
            this.TurboDataSource.GetTurboBoostData(TurboBoostDataSourceSessionId, out actualNumBins, out actualNumThreads);
            this.TurboDataSource2.GetProcessorInfo2(out processorId, out curProcSpeed, out baseProcFrequency, out minSpeedStep, out maxNumBins,
            out hcFrequency, out maxNumThreads, out supportsTurboBoost, out turboBoostEnabled);
            // Fills frequencyArray and reports in currentCachedFreqHistory how many leading
            // entries are valid.
            this.TurboDataSource.GetProcessorFrequency(TurboBoostDataSourceSessionId, frequencyArray, out currentCachedFreqHistory);

            // The list is cleared and refilled inside one lock, so readers never copy a half-built
            // history. Each value is rounded to a whole number, for example 1599.6 becomes 1600.
            lock (DataLock)
            {
                ProcessorFrequencies.Clear();
                for (int i = 0; i < currentCachedFreqHistory; i++)
                {
                    ProcessorFrequencies.Add((long)Math.Round(frequencyArray[i]));
                }
            }

            // The highest cached frequency stands for the current speed; an empty history makes
            // Max throw.
            long maxCacheFrequency = ProcessorFrequencies.Max();
            // With a maximum of 1600 and a minimum speed step of 1600, the ratio is 0, so speed
            // step is active. A minimum of 0 makes the ratio infinite or NaN, and the comparison
            // is then false.
            activeSpeedStep = Math.Abs((maxCacheFrequency - minSpeedStep)/ minSpeedStep) <= SPEED_STEP_ROUNDING_THRESHOLD;
            long roundedBaseProcFreq = (long)Math.Round(baseProcFrequency);

            /* Energy Saver is on if our current freq is below the advertised base freq */
            bool isEnergySaverActive = false;
            // For example, a base frequency of 2666.7 rounds to 2667. A maximum cached frequency
            // of 1600 is below that, so energy saver is reported active.
            if (maxCacheFrequency < roundedBaseProcFreq) isEnergySaverActive = true;

            Logging.LogInfo("CurFreq: " + maxCacheFrequency + " CurBaseFreq: " + curProcSpeed + " MinSS: " +
                minSpeedStep + " ActSS: " + activeSpeedStep + " HCF: " + hcFrequency + " EnergySaver: " +
                isEnergySaverActive + " MaxBins: " + maxNumBins + " ActBins: " + actualNumBins + " TurboPr: " + 
                supportsTurboBoost + " TurboEn: " + turboBoostEnabled);

            // These lookups run only while no processor info exists, so the brand string and PCI
            // ids are read once and then kept.
            if (IsModelStarting)
            {
                string brandString = string.Empty;
                TurboDataSource3.GetBrandString(out brandString);
                CpuIdBrandString = brandString;

                // The processor type comes from the brand string and the integrated graphics
                // platform comes from the PCI vendor and device ids; both are resolved by
                // ModelHelper.
                ProcessorType processorType = ModelHelper.GetProcessorTypeGivenBrandString(brandString);
                ushort vendorId = 0;
                ushort deviceId = 0;
                TurboDataSource3.GetPciVendorDeviceIds(out vendorId, out deviceId);
                IntelPlatformType detectedIgpPlatform = ModelHelper.GetPlatformGivenVendorDeviceId(vendorId, deviceId);
                Trace.WriteLine("VID: " + vendorId + " DID: " + deviceId + " Platform: " + detectedIgpPlatform.ToString());

                bool igpDisabled = false;
                bool igpEnabled = false;

                // Both igp flags are always false here, and the processor id is passed in two
                // positions.
                ProcessorInfo = new ProcessorInfoRaw(GetProcessorDisplayName(processorType), igpDisabled,
                    igpEnabled, processorId, processorId, (short)maxNumBins, (short)maxNumThreads, roundedBaseProcFreq,
                    processorType, supportsTurboBoost != 0, turboBoostEnabled != 0, detectedIgpPlatform
                    );
            }

            /* Calculate Max Processor Frequency */
            long MaximumFrequencyInMHz = (long)Math.Round(baseProcFrequency + (hcFrequency * maxNumBins));

            // The maximum frequency is base plus bin step times bin count, for example 2666.7 +
            // 133.3 × 4 = 3199.9, which rounds to 3200. TurboData is set after ProcessorInfo, so
            // on the first tick ProcessorInfoChanged fires before TurboDataChanged.
            TurboData = new TurboDataRaw((short)maxNumBins, (short)actualNumBins, MaximumFrequencyInMHz, maxCacheFrequency, 
                activeSpeedStep, (long)Math.Round(curProcSpeed), (long)Math.Round(hcFrequency), (long)Math.Round(minSpeedStep), isEnergySaverActive);
        }

        /// <summary>
        /// The unsigned frequencies are cast to int, and each flag counts as true when it is
        /// nonzero.
        /// </summary>
        private void GetGraphicsAttributes()
        {
            uint currentFrequency;
            uint minFrequency;
            uint maxFrequency, baseFrequency;
            uint isDiscreteGraphicsEnabled, isDiscreteGraphicsActive, isMediaEncodingActive;
            TurboDataSource3.GetGraphicsData(out currentFrequency, out minFrequency, out maxFrequency, out baseFrequency, 
                out isDiscreteGraphicsEnabled, out isDiscreteGraphicsActive, out isMediaEncodingActive);

            GraphicsData = new GraphicsDataRaw((int)currentFrequency, (int)minFrequency, (int)maxFrequency, (int)baseFrequency, isDiscreteGraphicsEnabled != 0, 
                isDiscreteGraphicsActive != 0, isMediaEncodingActive != 0);
        }

        /// <summary>
        /// Maps the processor type to a display string from application resources; unknownProcessor
        /// and any unlisted value both use the cpuNameUnknown key. FindResource throws if a key is
        /// missing.
        /// </summary>
        private string GetProcessorDisplayName(ProcessorType processorType)
        {
            string name = "";

            switch (processorType)
            {
                case ProcessorType.i3Processor:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNamei3");
                    break;
                case ProcessorType.i5Processor:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNamei5");
                    break;
                case ProcessorType.i7Processor:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNamei7");
                    break;
                case ProcessorType.i7ExtremeProcessor:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNamei7x");
                    break;
                case ProcessorType.genuineIntelProcessor:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNameGenuineIntel");
                    break;
                case ProcessorType.unknownProcessor:
                default:
                    name = (string)System.Windows.Application.Current.FindResource("cpuNameUnknown");
                    break;
            }

            return name;
        }

        /// <summary>
        /// This is the main Data Loop. It runs on its own thread until it has been asked to stop.
        /// </summary>
        private void PumpData()
        {
            // Any exception here, including a failed cast to ITurboData or ITurboData2, is logged
            // and forwarded to ExceptionWasThrownOnThread on this thread. The finally block then
            // runs.
            Logging.LogInfo("AppModel.PumpData() >>>>>");
            try
            {
                TurboBoostService = new TurboComService();             
                TurboDataSource = (ITurboData)TurboBoostService;
                TurboDataSource2 = (ITurboData2)TurboBoostService;
                TurboDataSource3 = TurboBoostService as ITurboData3;
                TurboDataSource.OpenTurboBoostSession(out TurboBoostDataSourceSessionId);

                uint actual, max;
                TurboDataSource.GetTurboBoostData(TurboBoostDataSourceSessionId, out actual, out max);

                /* Start the waitable Timer */
                coalescingTimer = new CoalescingTimer();
                coalescingTimer.OnTimer += new CoalescingTimer.WaitableTimerEventHandler(coalescingTimer_OnTimer);
                // From here on, the work happens in coalescingTimer_OnTimer; this thread only
                // waits for the stop signal.
                coalescingTimer.Start(0, Properties.Settings.Default.ServicePollPeriod);

                /* wait until we get told to stop */
                // This thread stays blocked here until StopData sets the event, while the timer
                // does the actual work.
                this.DataStoppedEvent.WaitOne();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                // Subscribers are called on the data thread, not the UI thread.
                if (ExceptionWasThrownOnThread != null) ExceptionWasThrownOnThread(ex);
            }
            finally
            {
                // Clearing DataThread makes StartData refuse later calls. The timer is disposed
                // before the session that its ticks read through is closed.
                DataThread = null;
                if (coalescingTimer != null) coalescingTimer.Dispose();
                if (TurboDataSource != null) TurboDataSource.CloseTurboBoostSession(TurboBoostDataSourceSessionId);
            }
            Logging.LogInfo("AppModel.PumpData() <<<<<");
        }

        /// <summary>
        /// Processor attributes are read before graphics, so TurboDataChanged is raised before
        /// GraphicsDataChanged on each tick.
        /// </summary>
        private void coalescingTimer_OnTimer(CoalescingTimer timer)
        {
            GetProcessorAttributes();
            GetGraphicsAttributes();
        }
    }
}

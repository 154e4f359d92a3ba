/*
 * Test scaffolding that gives each test fresh preferences and a stub model, clears named values
 * under one registry key before and after the test, and supplies stub frequency managers and
 * views. ProgramTest registers its PreferenceManager and TestModel with IoC as the instances for
 * IPreferenceManager and IAppModel. TestModel only holds values the test sets. The TestView
 * subclasses differ only by type name, apart from UnavailableView, which reports itself
 * unavailable.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using SignalIslandCommon;
using SignalIslandCommon.Interfaces;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using Xunit;

// IoC and the registry are shared by every test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SignalIslandTests
{
    /// <summary>
    /// Registers the real preferences and a model with the values a test gives, as the program's
    /// StartupHelper does; removes on dispose the registry values a test names.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        /// <summary>
        /// The names of the registry values to delete, passed by the derived test's constructor.
        /// </summary>
        readonly string[] written;

        protected ProgramTest(params string[] written)
        {
            this.written = written;
            // Values left over from an earlier or failed run are deleted before this test creates
            // its preferences, so they cannot affect it.
            this.Forget();
            this.Preferences = new PreferenceManager();
            this.Model = new TestModel();
            IoC.RegisterInstance(typeof(IPreferenceManager), this.Preferences);
            IoC.RegisterInstance(typeof(IAppModel), this.Model);
        }

        protected PreferenceManager Preferences { get; private set; }

        protected TestModel Model { get; private set; }

        /// <summary>
        /// Returns null when the value is absent; CreateSubKey opens the key, or creates it if it
        /// is missing, so the read does not fail when the key does not exist.
        /// </summary>
        protected static object StoredValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Intel\TurboBoost"))
            {
                return key.GetValue(name);
            }
        }

        public void Dispose()
        {
            this.Forget();
        }

        void Forget()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Intel\TurboBoost"))
            {
                foreach (string name in this.written)
                {
                    // Passing false makes a value that was never written a silent no-op rather
                    // than an exception.
                    key.DeleteValue(name, false);
                }
            }
        }
    }

#pragma warning disable 67 // the events are part of IAppModel; these tests raise none
    public class TestModel : IAppModel
    {
        public TestModel()
        {
            this.Frequencies = new List<long>();
        }

        public event ModelChangedDelegate GraphicsDataChanged;
        public event ModelChangedDelegate TurboDataChanged;
        public event ModelChangedDelegate ProcessorInfoChanged;
        public event ThreadExceptionDelegate ExceptionWasThrownOnThread;

        public GraphicsDataRaw GraphicsData { get; set; }

        public TurboDataRaw TurboData { get; set; }

        public ProcessorInfoRaw ProcessorInfo { get; set; }

        public List<long> Frequencies { get; private set; }

        public List<long> GetProcessorFrequencies()
        {
            // Hands back a copy, so a caller that changes the result does not change Frequencies.
            return new List<long>(this.Frequencies);
        }

        public void StartData()
        {
        }

        public void StopData()
        {
        }

        /// <summary>
        /// Base, current, minimum and maximum frequency of the processor, in MHz.
        /// </summary>
        public void SetTurbo(long baseFrequency, long current, long minimum, long maximum)
        {
            // The arguments are reordered for TurboDataRaw: maximum goes third, current fourth,
            // base sixth and minimum eighth. The other arguments are fixed.
            this.TurboData = new TurboDataRaw(4, 2, maximum, current, false, baseFrequency, 100, minimum, false);
        }
    }

    public class TestFrequencyManager : IFrequencyManager
    {
        public string Core { get { return "0"; } }

        public long BaseFrequency { get; set; }

        public long CurrentFrequency { get; set; }

        public long MinimumFrequency { get; set; }

        public long MaximumFrequency { get; set; }
    }

    public class TestView : IView
    {
        /// <summary>
        /// Uses the runtime type, so a FirstView instance reports "FirstView"; the tests compare
        /// views by this name.
        /// </summary>
        public string Name { get { return this.GetType().Name; } }

        public virtual bool IsViewAvailable { get { return true; } }

        public bool IsActive { get; private set; }

        public void Activate()
        {
            this.IsActive = true;
        }

        public void Deactivate()
        {
            this.IsActive = false;
        }
    }

    public class FirstView : TestView
    {
    }

    public class SecondView : TestView
    {
    }

    public class ThirdView : TestView
    {
    }

    public class UnavailableView : TestView
    {
        /// <summary>
        /// The docked view test expects a view whose IsViewAvailable is false to be left out of the
        /// loaded list.
        /// </summary>
        public override bool IsViewAvailable { get { return false; } }
    }
}

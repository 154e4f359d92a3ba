using System;
using System.Threading;
using SignalIslandCommon;
using SignalIslandCommon.Interfaces;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using SignalIslandUi.Models;
using SignalIslandUi.Properties;
using SignalIslandUi.Utilities;

namespace SignalIslandUi
{
    /// <summary>
    /// Registers what the program resolves from IoC and starts the model's data.
    /// </summary>
    internal static class StartupHelper
    {
        /// <summary>
        /// How many poll periods Initialize waits for the model's first poll.
        /// </summary>
        const int FIRSTPOLLPERIODS = 5;

        /// <summary>
        /// Set by Initialize when the start failed; Window_Loaded shows it.
        /// </summary>
        public static Exception StartupException { get; private set; }

        /// <summary>
        /// Never throws: a failure becomes StartupException and everything is registered all the
        /// same.
        /// </summary>
        public static void Initialize()
        {
            StartupException = null;
            Guard(() => IoC.RegisterInstance(typeof(IPreferenceManager), new PreferenceManager()));
            Guard(StartModel);

            // The docked views that the manager creates resolve the model and the preferences.
            Guard(() => IoC.RegisterInstance(typeof(FloatingViewManager), FloatingViewManager.GetInstance()));
            Guard(() => IoC.RegisterInstance(typeof(DockedViewManager), DockedViewManager.GetInstance()));
        }

        /// <summary>
        /// Keeps the window out of Aero Peek.
        /// </summary>
        public static void DisableAeroPeek(IntPtr hwnd)
        {
            int excluded = 1;
            NativeMethods.DwmSetWindowAttribute(hwnd, NativeMethods.DwmwaExcludedFromPeek, ref excluded, sizeof(int));
        }

        /// <summary>
        /// Starts the model and waits until its first poll has finished, so that the view models
        /// read real values; GraphicsDataChanged is the last event a poll raises.
        /// </summary>
        static void StartModel()
        {
            IAppModel model = ModelFactory.CreateModel();
            IoC.RegisterInstance(typeof(IAppModel), model);

            Exception threadException = null;
            var polled = new ManualResetEvent(false);
            ModelChangedDelegate onPoll = () => polled.Set();
            ThreadExceptionDelegate onException = ex =>
            {
                threadException = ex;
                polled.Set();
            };

            model.GraphicsDataChanged += onPoll;
            model.ExceptionWasThrownOnThread += onException;
            try
            {
                model.StartData();
                if (!polled.WaitOne(FIRSTPOLLPERIODS * Settings.Default.ServicePollPeriod))
                {
                    throw new TimeoutException("The turbo data service gave no data.");
                }

                if (threadException != null)
                {
                    throw threadException;
                }
            }
            finally
            {
                model.GraphicsDataChanged -= onPoll;
                model.ExceptionWasThrownOnThread -= onException;
            }
        }

        static void Guard(Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "StartupHelper::Initialize");
                if (StartupException == null)
                {
                    StartupException = ex;
                }
            }
        }
    }
}

/*
 * Catches exceptions that escape the UI dispatcher, logs them, and shows a modal error window
 * while the main window is hidden. Closing that error window closes the main window. The handler
 * unsubscribes itself on first use, so later unhandled dispatcher exceptions are not caught here.
 */
using SignalIslandUi.Properties;
using SignalIslandUi.Views;
using SignalIslandUi.Views.ErrorViews;
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using SignalIslandCommon;

namespace SignalIslandUi
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.DispatcherUnhandledException -= App_DispatcherUnhandledException;
            Logging.LogException(e.Exception, "Type:UnhandledDispatcherException");
            DisplayError();
            // Marking the exception handled stops the dispatcher from rethrowing it; the main
            // window is then closed by errorWindow_Closed once the user dismisses the dialog.
            e.Handled = true;
        }

        public void DisplayError()
        {
            GenericErrorWindow errorWindow = new GenericErrorWindow() { Owner = App.Current.MainWindow };
            errorWindow.Closed += errorWindow_Closed;
            errorWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The owner is hidden before ShowDialog blocks, so only the error window is visible
            // while it is open.
            errorWindow.Owner.Visibility = System.Windows.Visibility.Hidden;
            errorWindow.ShowDialog(); // This is modal dialog
        }

        // This will get executed when modal dialog closed
        void errorWindow_Closed(object sender, EventArgs e)
        {
            App.Current.MainWindow.Close();
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using Microsoft.VisualBasic.ApplicationServices;
using SignalIslandUi.Views;

namespace SignalIslandUi
{
  /// <summary>
  /// Keeps one process running: a second launch restores the running main window.
  /// </summary>
  internal class SingleInstanceManager
    : WindowsFormsApplicationBase
  {
    static App application;

    [STAThread]
    public static void Main(string[] args)
    {
      try
      {
        var manager = new SingleInstanceManager();
        manager.Run(args);
      }
      catch (UnauthorizedAccessException unauthorized)
      {
        SignalIslandCommon.Logging.LogException(unauthorized);
        StartApplication();
      }
      catch (Exception e)
      {
        SignalIslandCommon.Logging.LogException(e, "Error initializing SingleInstanceManager");
      }
    }


    public SingleInstanceManager()
    {
      IsSingleInstance = true;
    }

    protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
    {
      return StartApplication();
    }

    protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
    {
      if (application != null)
      {
        var mainWindow = application.MainWindow as MainWindow;
        if (mainWindow != null)
        {
          // Signals a later launch; the first window is restored and no new one opens.
          mainWindow.Restore();
        }
      }
    }

    static bool StartApplication()
    {
      application = new App();
      // The starting cultures are saved so a bad setting can fall back to them.
      var nativeCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
      var nativeUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
      var thread = application.Dispatcher.Thread;
      try
      {
        // this is used to TEST the application...  --NO NEED TO RUN IN NON-US!
        // Not used unless the appconfig file has an "UICulture" AppSetting key...
        var uiCulture = System.Configuration.ConfigurationManager.AppSettings["UICulture"];
        // Test overrides; an empty or missing setting keeps the system culture, and an unknown
        // name restores it.
        if (!String.IsNullOrEmpty(uiCulture))
        {
          thread.CurrentUICulture = CultureInfo.GetCultureInfo(uiCulture);
        }
      }
      catch
      {
        thread.CurrentUICulture = nativeUICulture;
      }

      try
      {
        // this is used to TEST the application...  --NO NEED TO RUN IN NON-US!
        // Not used unless the appconfig file has an "Culture" AppSetting key...
        var culture = System.Configuration.ConfigurationManager.AppSettings["Culture"];
        if (!String.IsNullOrEmpty(culture))
        {
          thread.CurrentCulture = CultureInfo.GetCultureInfo(culture);
        }
      }
      catch
      {
        thread.CurrentCulture = nativeCulture;
      }

      application.InitializeComponent();

      // Blocks until the app exits; false then tells the base class not to run its own message
      // loop.
      application.Run();
      return false;
    }
  }
}

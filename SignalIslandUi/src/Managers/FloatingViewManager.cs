/*
 * Builds the list of floating views once, when the single shared instance is first created. The
 * list comes from the "FloatingViewList" preference if it can be read, and otherwise from a config
 * file beside the executing assembly, one entry per line. Each entry has the form "TypeName" or
 * "TypeName,AssemblyName". The named type is created through the current AppDomain and cast to
 * IView. AddView and RemoveView keep Views free of duplicates and raise the base class's added and
 * removed notifications only when the list actually changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;

namespace SignalIslandUi.Managers
{
  public class FloatingViewManager
    : ViewManager
  {
    const string FLOATINGVIEWCONFIGFILE = "views.floating.sivc";
    static FloatingViewManager singleton;
    static object managerLock = new object();

    public IList<IView> Views { get; protected set; }

    /// <summary>
    /// The null check runs once outside the lock and again inside it, so only the first caller pays
    /// for locking, and two threads arriving together still create just one instance.
    /// </summary>
    public static FloatingViewManager GetInstance()
    {
      if (singleton == null)
      {
        lock (managerLock)
        {
          if (singleton == null)
          {
            singleton = new FloatingViewManager();
          }
        }
      }

      return singleton;
    }

    public FloatingViewManager()
    {
      this.Views = new List<IView>();
      LoadViews();
    }

    private void LoadViews()
    {
      var executingAssembly = Assembly.GetExecutingAssembly();
      // The path is joined with a backslash. For example, an assembly in folder D gives
      // "D\views.floating.sivc".
      var floatingViewConfigFile = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", Path.GetDirectoryName(executingAssembly.Location), FLOATINGVIEWCONFIGFILE);

      var preferenceManager = IoC.Resolve<IPreferenceManager>();
      string[] floatingViewList;
      // When the preference is read, the file is never consulted, even if it exists.
      if(preferenceManager.TryRead<string[]>("FloatingViewList", out floatingViewList))
      {
        foreach (var viewInfo in floatingViewList)
        {
          LoadView(executingAssembly, viewInfo.Split(','));
        }

        return;
      }

      if (File.Exists(floatingViewConfigFile))
      {
        using (var sr = File.OpenText(floatingViewConfigFile))
        {
          while (!sr.EndOfStream)
          {
            var viewData = sr.ReadLine().Split(',');
            LoadView(executingAssembly, viewData);
          }
        }
      }
    }

    private void LoadView(Assembly executingAssembly, string[] viewData)
    {
      var viewTypeName = viewData[0];
      // A single field means the type is looked up in this assembly. With "Ns.V,Other", the
      // assembly is "Other". Only the second comma-separated field is used, so any further fields
      // are ignored.
      var assemblyName = viewData.Length <= 1 ? executingAssembly.FullName : viewData[1];
      try
      {
        // A view that fails to load or cast is logged and skipped so the rest still load.
        var newView = (IView)AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assemblyName, viewTypeName);
        AddView(newView);
      }
      catch (Exception ex)
      {
        Logging.LogException(ex, "FloatingViewManager::LoadView");
      }
    }
    public void AddView(IView view)
    {
      // Contains uses the view's equality, so adding the same view twice neither grows the list
      // nor notifies twice.
      if (!this.Views.Contains(view))
      {
        this.Views.Add(view);
        NotifyViewAdded(view);
      }
    }

    public void RemoveView(IView view)
    {
      if (this.Views.Contains(view))
      {
        this.Views.Remove(view);
        NotifyViewRemoved(view);
      }
    }
  }
}

/*
 * Keeps one list of views for the docked window and which one is current, building it once from
 * preferences or from a config file beside the assembly. Each entry names a view type and an
 * optional assembly; views are created by reflection and added, and the one whose type matches the
 * saved "DefaultView" name is made current. Changing view deactivates the old one, raises
 * ViewChanged through the base class and activates the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using SignalIslandCommon;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Utilities;

#pragma warning disable 1591

namespace SignalIslandUi.Managers
{
  public class DockedViewManager : ViewManager
  {
    private const string DOCKEDVIEWCONFIGFILE = "pack://application:,,,/views.docked.sivc";
    private static DockedViewManager singleton;
    private static object managerLock = new object();
    /// <summary>
    /// Position in Views of the current view, set only through UpdateCurrentViewState.
    /// </summary>
    private int currentViewIndex;
    /// <summary>
    /// Type name read from the "DefaultView" preference, or empty if none is stored.
    /// </summary>
    private string defaultView = String.Empty;

    public IList<IView> Views { get; protected set; }

    public IView CurrentView
    {
      get
      {
        // The modulo keeps any index inside the list, e.g. index 4 with 3 views gives Views[1].
        return
          (Views.Count > 0) ?
          Views[Math.Abs(currentViewIndex % Views.Count)] :
          null;
      }
    }

    public IView NextView
    {
      get
      {
        // Wraps forward: with 3 views and index 2, (2 + 1) % 3 gives Views[0].
        return
          (CurrentView != null) ?
          Views[Math.Abs((currentViewIndex + 1) % Views.Count)] :
          null;
      }
    }

    public IView PreviousView
    {
      get
      {
        // Wraps backward: index 0 with 3 views gives Views[2].
        return
          (CurrentView != null) ?
          Views[((currentViewIndex <= 0 ? Views.Count : currentViewIndex) - 1)] :
          null;
      }
    }

    public static DockedViewManager GetInstance()
    {
      // The outer test skips the lock once the manager exists; the inner test stops two threads
      // that both passed it from building two managers, each of which would load every view.
      if (DockedViewManager.singleton == null)
      {
        lock (DockedViewManager.managerLock)
        {
          if (DockedViewManager.singleton == null)
          {
            DockedViewManager.singleton = new DockedViewManager();
          }
        }
      }

      return DockedViewManager.singleton;
    }

    public void SaveCurrentView()
    {
      if (CurrentView != null)
      {
        // LoadView compares this full type name with the type field of each entry.
        IoC.Resolve<IPreferenceManager>().Write("DefaultView", CurrentView.GetType().FullName);
      }
    }

    public void SetView(IView view)
    {
      // Null or unavailable views leave the current view unchanged.
      if (view == null || !view.IsViewAvailable)
      {
        return;
      }

      if (!Views.Contains(view))
      {
        AddView(view);

        // AddView has already made a first view current.
        if (Views.Count == 1)
        {
          return;
        }
      }

      // The index moves first, so CurrentView already returns the new view when listeners are
      // told.
      IView oldView = CurrentView;
      this.UpdateCurrentViewState(view);

      if (oldView != null)
      {
        oldView.Deactivate();
      }

      NotifyViewChanged(oldView, CurrentView);
    
      if (CurrentView != null)
      {
        CurrentView.Activate();
      }
    }

    private DockedViewManager()
    {
      Views = new List<IView>();

      LoadViews();
    }

    #region Methods
    private void LoadViews()
    {
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      string viewConfigFile =
        String.Format(
          CultureInfo.InvariantCulture,
          "{0}\\{1}",
          System.IO.Path.GetDirectoryName(executingAssembly.Location),
          "views.docked.sivc");

      IPreferenceManager preferenceManager = IoC.Resolve<IPreferenceManager>();
      if (!preferenceManager.TryRead<string>("DefaultView", out defaultView))
      {
        defaultView = String.Empty;
      }

      string[] dockedViewsArray;
      IList<string[]> viewsData = new List<string[]>();

      // First try to read from preferences
      if (preferenceManager.TryRead<string[]>("DockedViewList", out dockedViewsArray))
      {
        // Each preference entry is one "type,assembly" string.
        foreach (string viewData in dockedViewsArray)
        {
          viewsData.Add(viewData.Split(','));
        }
      }
      // If unable to read from preferences, read from builtin config file.
      else
      {
        string[] viewsArray = File.ReadAllLines(viewConfigFile);
        foreach (string viewData in viewsArray)
        {
          string[] dataArray = viewData.Split(',');
          viewsData.Add(dataArray);
        }
      }

      foreach (string[] viewData in viewsData)
      {
        LoadView(executingAssembly, viewData);
      }
    }

    private void LoadView(Assembly executingAssembly, string[] viewData)
    {
      try
      {
        string viewType = viewData[0];
        // Without a second field the type is looked up in this assembly.
        string assemblyName = (viewData.Length > 1) ? viewData[1] : executingAssembly.FullName;
        bool isDefaultView = defaultView == viewType;
        object unpackedView = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assemblyName, viewType);
        IView view = (IView)unpackedView;

        // SetView makes the default view current even when other views were added before it.
        if (isDefaultView)
        {
          SetView(view);
        }
        else
        {
          AddView(view);
        }
      }
      catch (Exception ex)
      {
        // Any failure creating or casting the view is logged and only that entry is skipped.
        Logging.LogException(ex, "DockedViewManager::LoadView");
      }
    }

    private void UpdateCurrentViewState(IView view)
    {
      currentViewIndex = Views.IndexOf(view);
    }

    private void AddView(IView view)
    {
      // Duplicates and unavailable views are not added.
      if (Views.Contains(view) || !view.IsViewAvailable)
      {
        return;
      }

      bool isFirstView = Views.Count == 0;
      Views.Add(view);
      base.NotifyViewAdded(view);

      if (isFirstView)
      {
        // The list was empty, so the view is already current: it is announced and activated once.
        UpdateCurrentViewState(view);
        NotifyViewChanged(null, view);
        view.Activate();
      }
      else
      {
        // Only the current view stays active.
        view.Deactivate();
      }
    }

    private void RemoveView(IView view)
    {
      view.Deactivate();

      if (Views.Contains(view))
      {
        IView oldView = this.CurrentView;

        // Removing the current view first moves to the previous one, e.g. with A, B, C and B
        // current, A becomes current before B leaves the list.
        if (this.CurrentView == view)
        {
          this.SetView(this.PreviousView);
          base.NotifyViewChanged(oldView, this.CurrentView);
        }

        Views.Remove(view);
        base.NotifyViewRemoved(view);
      }
    }
    #endregion
  }
}

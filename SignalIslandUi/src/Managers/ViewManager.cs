/*
 * Base for view managers that raises ViewAdded and ViewRemoved with the view in
 * ViewManagerEventArgs, and ViewChanged with the old and new views; with no subscribers each raise
 * does nothing.
 */
using System;
using SignalIslandUi.Interfaces;

#pragma warning disable 1591

namespace SignalIslandUi.Managers
{
  public abstract class ViewManager
  {
    public event EventHandler ViewAdded;
    public event EventHandler ViewRemoved;
    public event ViewChangedDelegate ViewChanged;

    protected void NotifyViewAdded(IView view)
    {
      if (ViewAdded != null)
      {
        ViewAdded(this, new ViewManagerEventArgs(view));
      }
    }

    protected void NotifyViewRemoved(IView view)
    {
      if (ViewRemoved != null)
      {
        ViewRemoved(this, new ViewManagerEventArgs(view));
      }
    }

    protected void NotifyViewChanged(IView oldView, IView newView)
    {
      if (ViewChanged != null)
      {
        ViewChanged(oldView, newView);
      }
    }
  }
}

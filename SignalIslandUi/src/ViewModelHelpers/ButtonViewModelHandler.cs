using System.Windows;
using System.Windows.Controls;

namespace SignalIslandUi.ViewModelHelpers
{
  /// <summary>
  /// This class implements an attached property registration process.
  /// </summary>
  public static class ButtonViewModelHandler
  {
    // static property we'll return back as the Attached Property... So that the
    // Dependency Property system can work to our advantage.
    public static PropertyChangedCallback Callback
    {
      // Each read gives a new delegate for the same handler.
      get { return new PropertyChangedCallback(Handler); }
    }

    // this is the actual property-changed event handler.
    // when the AttachedProperty changes, this method will
    // fire back and update our control appropriately.
    public static void Handler(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      Button button = d as Button;
      if (button != null)
      {
        // True attaches the click handler and false detaches it; a non-Button target is ignored.
        if ((bool)e.NewValue)
        {
          button.Click += new RoutedEventHandler(OnClick);
        }
        else
        {
          button.Click -= new RoutedEventHandler(OnClick);
        }
      }
    }

    /// <summary>
    /// Handler for the Click event of the button.
    /// </summary>
    private static void OnClick(object sender, RoutedEventArgs e)
    {
      Button button = sender as Button;
      if (button != null)
      {
        // A click does nothing unless Tag holds a ButtonTag.
        ButtonTag tag = button.Tag as ButtonTag;
        if (tag != null)
        {
          tag.Click();
        }
      }
    }
  }

  /// <summary>
  /// Links a button to a view model; the click passes PropertyName so one handler can serve several
  /// buttons.
  /// </summary>
  public class ButtonTag
  {
    public IButtonViewModel ViewModel { get; set; }
    public string PropertyName { get; set; }
    public void Click()
    {
      if (ViewModel != null)
      {
        // A null view model makes the click a no-op.
        ViewModel.ButtonClick(PropertyName);
      }
    }
  }
}

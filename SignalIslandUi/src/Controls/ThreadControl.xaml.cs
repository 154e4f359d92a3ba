namespace SignalIslandUi.Controls
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Automation;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Shapes;
  using SignalIslandUi.Interfaces;
  using SignalIslandUi.Utilities;
  using SignalIslandUi.ViewModels;

  /// <summary>
  /// Interaction logic for ThreadControl.xaml
  /// </summary>
  public partial class ThreadControl : UserControl
  {
    /// <summary>
    /// Thread utilization of the speed step bar cannot be less than 5%.
    /// This is to ensure the round edges of the control remain intact.
    /// </summary>
    private const double MINDISPLAYUTILIZATION = 0.05;

    /// <summary>
    /// Max height of any bar in the thread control.
    /// </summary>
    private const double BARHEIGHT = 240.0;

    /// <summary>
    /// Storyboard for animations when clock speed changes.
    /// </summary>
    private Storyboard sb;

    /// <summary>
    /// The view model bound to this control. It is updated every time
    /// the data context has changed.
    /// </summary>
    private ThreadControlViewModel viewModel;

    /// <summary>
    /// List of the bars being used to show utilization of the thread control.
    /// </summary>
    private IList<Rectangle> barList;

    /// <summary>
    /// Gets or sets the color used by the turbo boost portion of the bar
    /// in the ThreadControl.
    /// </summary>
    public Brush TurboFill
    {
      get
      {
        return this.TurboBar.Fill;
      }

      set
      {
        this.TurboBar.Fill = value;
      }
    }

    /// <summary>
    /// Gets or sets the color used by the non turbo boost portion of the bar
    /// in the ThreadControl.
    /// </summary>
    public Brush NonTurboFill
    {
      get
      {
        return this.NonTurboBar.Fill;
      }

      set
      {
        this.NonTurboBar.Fill = value;
      }
    }

    /// <summary>
    /// Gets or sets the DependencyProperty that stores the overall height
    /// used by the component to keep track of overall state.
    /// </summary>
    public double TotalHeight
    {
      get
      {
        return (double)this.GetValue(TotalHeightProperty);
      }

      set
      {
        this.SetValue(TotalHeightProperty, value);
      }
    }

    /// <summary>
    /// Dependency Property Changed Callback for TotalHeight Changed.
    /// </summary>
    /// <param name="obj">object whose dependency property changed.</param>
    /// <param name="args">the event arguments.</param>
    private static void OnTotalHeightChanged(
      DependencyObject obj,
      DependencyPropertyChangedEventArgs args)
    {
      ThreadControl threadControl = obj as ThreadControl;
      if (threadControl != null)
      {
        threadControl.OnTotalHeightChanged(args);
      }
    }

    /// <summary>
    /// The actual change to total height upon DependencyPropertyChangedCallback.
    /// </summary>
    /// <param name="args">the event arguments.</param>
    [SuppressMessage("Microsoft.Portability", "CA1903")]
    public void OnTotalHeightChanged(DependencyPropertyChangedEventArgs args)
    {
      // totalHeight is the animated height summed over all bars. The bars fill in barList order:
      // for example, 300 with limits of 240 and 240 gives heights of 240 and 60.
      double totalHeight = (double)args.NewValue;

      this.Dispatcher.BeginInvoke(
        (Action)delegate()
        {
          // The total height is distributed over the bars in list order.
          for (int i = 0; i < barList.Count; i++)
          {
            // The current bar and its target utilization.
            Rectangle bar = barList[i];
            double utilization = 0;

            // Each bar receives the smaller of its maximum height and what is left. Any leftover
            // height is then clamped to 0, so later bars shrink to 0.
            if (totalHeight - UtilizationHeightLookup[bar] >= 0)
            {
              // This bar is able to reach its full utilization.
              utilization = UtilizationHeightLookup[bar];
            }
            else
            {
              // This bar cannot reach its full utilization. Fill up
              // with whatever height remains.
              utilization = Math.Max(
                0,
                totalHeight);
            }

            bar.Height = utilization;

            // Deduct what we've used. The leftover height goes to the
            // next bar in this list.
            totalHeight -= UtilizationHeightLookup[bar];

            // If we overflow, set the utilization to 0.
            if (totalHeight < 0)
            {
              totalHeight = 0;
            }
          }
        },
        System.Windows.Threading.DispatcherPriority.Send);
    }

    /// <summary>
    /// Routed Event for when the control's utilization changes.
    /// </summary>
    public static readonly RoutedEvent UtilizationChangedEvent = EventManager.RegisterRoutedEvent(
      "UtilizationChanged",
      RoutingStrategy.Tunnel,
      typeof(RoutedEventHandler),
      typeof(ThreadControl));

    /// <summary>
    /// Dependency property for the control's utilization.
    /// </summary>
    public static readonly DependencyProperty TotalHeightProperty = DependencyProperty.Register(
      "TotalHeight",
      typeof(double),
      typeof(ThreadControl),
      new UIPropertyMetadata(0.0, OnTotalHeightChanged));

    /// <summary>
    /// Event raised for when the utilization of the control changes.
    /// </summary>
    public event RoutedEventHandler UtilizationChanged
    {
      add
      {
        this.AddHandler(UtilizationChangedEvent, value);
      }

      remove
      {
        this.RemoveHandler(UtilizationChangedEvent, value);
      }
    }

    /// <summary>
    /// Dictionary where the key is a bar of the control and the value
    /// stores the maximum height of that bar.
    /// </summary>
    private IDictionary<Rectangle, double> UtilizationHeightLookup { get; set; }

    /// <summary>
    /// Initializes a new instance of the ThreadControl class.
    /// </summary>
    public ThreadControl()
    {
      this.InitializeComponent();
      this.Initialize();
    }

    #region Methods
    /// <summary>
    /// Initializes data for the ThreadControl.
    /// </summary>
    private void Initialize()
    {
      this.barList = new List<Rectangle>();
      this.UtilizationHeightLookup = new Dictionary<Rectangle, double>();

      if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        // Outside the designer the bars start out (nearly) empty.
        this.TurboBar.Height = 0.0;
        // The non-turbo bar keeps a small starting height rather than 0, which the
        // MINDISPLAYUTILIZATION comment ties to keeping the rounded edges intact.
        this.NonTurboBar.Height = 12.0;
        this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.ThreadControl_DataContextChanged);
      }
    }

    /// <summary>
    /// Resets the thread view to a sane state, where we have one pill bar
    /// and maximum amounts of both colors ready to animate.
    /// </summary>
    [SuppressMessage("Microsoft.Portability", "CA1903")]
    private void ResetView()
    {
      barList.Clear();

      // ResetView runs inside property handlers; a null viewModel here would throw, so it must
      // only be called after the DataContext has been set.
      if (!viewModel.IsSpeedStepDisplayEnabled)
      {
        this.UtilizationHeightLookup[this.NonTurboBar] = 0;
        // With speed-step display off, only the turbo bar is drawn, with twice the height, so the
        // full column size stays the same (2 x 240 = 480).
        this.UtilizationHeightLookup[this.TurboBar] = ThreadControl.BARHEIGHT * 2;
        barList.Add(this.TurboBar);
      }
      else
      {
        this.UtilizationHeightLookup[NonTurboBar] = ThreadControl.BARHEIGHT;
        this.UtilizationHeightLookup[TurboBar] = ThreadControl.BARHEIGHT;
        this.barList.Add(this.NonTurboBar);
        barList.Add(TurboBar);
      }

      Action visibilityAction = delegate()
      {
        // A call queued before the DataContext was cleared finds no view model and does nothing.
        if (viewModel == null)
        {
          return;
        }

        this.NonTurboBar.Visibility =
          viewModel.IsSpeedStepDisplayEnabled ?
          Visibility.Visible :
          Visibility.Collapsed;
      };
      this.Dispatcher.BeginInvoke(visibilityAction, null);
    }

    /// <summary>
    /// Calculates the total height of the thread control.
    /// </summary>
    /// <returns>the total height.</returns>
    private double CalculateTotalHeight()
    {
      IFrequencyManager frequencyManager = this.viewModel.FrequencyManager;
      double speedStepInGhz =
        ConversionHelper.ChangeUnits(
          frequencyManager.CurrentFrequency,
          DisplayTypeEnumeration.GHz);
      // Each portion is its bar's maximum height scaled by a utilization fraction from the view
      // model; in the turbo-only layout the non-turbo maximum is 0, so that term adds nothing.
      double speedStepUtilization =
        this.UtilizationHeightLookup[this.NonTurboBar] *
        this.viewModel.CalculateSpeedstepUtilization(
          frequencyManager,
          speedStepInGhz);

      double turboUtilization =
        this.UtilizationHeightLookup[this.TurboBar] *
        this.viewModel.CalculateTurboUtilization(
          frequencyManager,
          speedStepInGhz);

      // if speed step is disabled, this remains 0.
      return speedStepUtilization + turboUtilization;
    }

    /// <summary>
    /// Dispatches the animation code to the UI for the bars.
    /// </summary>
    [SuppressMessage("Microsoft.Portability", "CA1903")]
    private void BeginAnimate()
    {
      double totalHeight = this.CalculateTotalHeight();

      // A NaN or infinite height, for example from a zero range in the view model's calculation,
      // would break the animation, so that frame is skipped.
      if (double.IsNaN(totalHeight) || double.IsInfinity(totalHeight))
      {
        return;
      }

      this.Dispatcher.BeginInvoke(
        (Action)
        (delegate()
      {
        // As in ResetView, a call queued before the DataContext was cleared does nothing.
        if (this.viewModel == null)
        {
          return;
        }

        // Create our storyboard if it hasn't been created yet. Otherwise, just animate to our
        // new value.
        DoubleAnimation animationTarget;

        // A single storyboard is reused, so a new target replaces the running animation instead of
        // stacking with it; the animation starts from the current animated value.
        if (this.sb == null)
        {
          // Configure a new animation target for our storyboard.
          // This is the animation for our total utilization, which
          // will be applied to each bar in the OnTotalHeightChanged
          // callback.
          this.sb = new Storyboard();
          animationTarget = new DoubleAnimation();
          this.sb.BeginTime = TimeSpan.FromMilliseconds(0);
          this.sb.Children.Add(animationTarget);
          Storyboard.SetTarget(animationTarget, this);
          Storyboard.SetTargetProperty(animationTarget, new PropertyPath(TotalHeightProperty));
        }
        else
        {
          // We've already initialized our storyboard,
          // so its only child is our animation.
          animationTarget = this.sb.Children[0] as DoubleAnimation;
        }

        // Set the actual animation data (whether it was new
        // or not).
        this.sb.Duration =
          this.viewModel.AnimationDuration;
        animationTarget.Duration =
          this.viewModel.AnimationDuration;
        animationTarget.To = totalHeight;

        this.sb.Begin();
      }),
        System.Windows.Threading.DispatcherPriority.Send);
    }

    /// <summary>
    /// Resets the viewmodel when the data context changes in the UI. This
    /// can occur when the user wants to enable or disable speed step display.
    /// </summary>
    /// <param name="sender">Object raising this event.</param>
    /// <param name="e">Event arguments.</param>
    private void ThreadControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      try
      {
        // Empty catch: on the first data-context change viewModel is still null, and this removal
        // would throw.
        this.viewModel.PropertyChanged -= new PropertyChangedEventHandler(this.viewModel_PropertyChanged);
      }
      catch
      {
      }

      this.viewModel = this.DataContext as ThreadControlViewModel;
      if (this.viewModel != null)
      {
        AutomationProperties.SetAutomationId(
          this,
          string.Format(
          CultureInfo.InvariantCulture,
          "ThreadControl_CoreNumber{0}",
          viewModel.FrequencyManager.Core));

        // We should reset the entire view here.
        this.ResetView();
        // TotalHeight is set directly, without animation, so a new view model appears at once;
        // later frequency changes animate instead.
        this.TotalHeight = this.CalculateTotalHeight();
        this.viewModel.PropertyChanged += new PropertyChangedEventHandler(this.viewModel_PropertyChanged);
      }
    }

    /// <summary>
    /// Property change handling.
    /// </summary>
    /// <param name="sender">Object raising this event.</param>
    /// <param name="e">Event arguments.</param>
    [SuppressMessage("Microsoft.Portability", "CA1903")]
    private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "BaseFrequency":
          // Update the anchor point of speed step.
          this.ResetView();
          break;

        case "MinimumFrequency":
        case "MaximumFrequency":
        case "CurrentFrequency":
          // Update the utilization.
          this.BeginAnimate();
          break;

        case "IsSpeedStepDisplayEnabled":
          this.ResetView();
          break;

        default:
          break;
      }
    }
    #endregion
  }
}

#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;
using SignalIslandUi.ViewModels;
using SignalIslandUi.Views.ErrorViews;
using InteropBitmap = System.Drawing.Bitmap;
using Point = System.Windows.Point;
using SignalIslandUi.Utilities;
using Microsoft.WindowsAPICodePack.Taskbar;
using System.IO;
using System.Windows.Media.Imaging;
using InteropIcon = System.Drawing.Icon;

#endregion

namespace SignalIslandUi.Views
{
    /// <summary>
    /// The root window of the application.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Private Members

        readonly IDictionary<IView, FloatingViewBase> floatingViewLookup =
            new Dictionary<IView, FloatingViewBase>();

        MainWindowViewModel viewModel;

        static readonly TimeSpan RESIZE_ANIMATION_TIMESPAN = TimeSpan.FromMilliseconds(0);

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// Default ctor
        /// </summary>
        public MainWindow()
        {
            try
            {
                //Initialize startup and do critical error checks.
                StartupHelper.Initialize();

                //Initialize UI.
                this.InitializeComponent();

                //Initialize the MainWindow view-model.
                this.viewModel = new MainWindowViewModel(this.Dispatcher);

                //Connect this window's datasource to the View-model.
                this.DataContext = this.viewModel;

                //attach some hanldes
                this.viewModel.PropertyChanged += viewModel_PropertyChanged;
                this.viewModel.FloatingViewCollection.CollectionChanged += OnViewCollectionChanged;

                //Begin view-model initialization
                this.viewModel.Initialize();
            }
            catch (Exception e)
            {
                Logging.LogException(e, "MainWindow::ctor");
                MessageBox.Show(e.Message);
                throw e;
            }

            this.AddHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(PreviewKeyDownHandler));
            this.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(KeyDownHandler));
        }

        #region Methods (general)

        /// <summary>
        /// Minimizes the window
        /// </summary>
        [SuppressMessage("Microsoft.Portability", "CA1903", Justification = "Target systems have .NET Framework 3.5 SP1, which have this member.")]
        public void Minimize()
        {
            //Show the overlay icon.
            Dispatcher.BeginInvoke(new Action(() => ToggleTurboOverlay(viewModel.IsTurboActive)), System.Windows.Threading.DispatcherPriority.Normal);

            try
            {
                WindowStyle = WindowStyle.SingleBorderWindow;
            }
            catch (Exception e)
            {
                Logging.LogException(e, "MainWindow::Minimize");
            }
            WindowState = WindowState.Minimized;
        }


        /// <summary>
        /// Restores the window from a minimized state.
        /// </summary>
        [SuppressMessage("Microsoft.Portability", "CA1903", Justification = "Target systems have .NET Framework 3.5 SP1, which have this member.")]
        public void Restore()
        {
            //Hide the overlay icon.
            Dispatcher.BeginInvoke(new Action(() => ToggleTurboOverlay(false)), System.Windows.Threading.DispatcherPriority.Normal);

            try
            {
                WindowStyle = WindowStyle.None;
            }
            catch (Exception e)
            {
                Logging.LogException(e, "MainWindow::Restore");
            }
            WindowState = WindowState.Normal;

            if (!IsActive)
            {
                Activate();
            }
        }


        /// <summary>
        /// Toggle the Turbo indicator icon.
        /// </summary>
        /// <param name="isTurboActive">Whether turbo is active; the icon shows only then, while minimized.</param>
        [SuppressMessage("Microsoft.Security", "CA2122", Justification = "The encoder isn't being exposed outside of this method.")]
        [SuppressMessage("Microsoft.Portability", "CA1903", Justification = "Target is platforms have .NET Framework 3.5 SP1 installed.")]
        void ToggleTurboOverlay(bool isTurboActive)
        {
            var taskbar = TaskbarManager.Instance;

            if (!TaskbarManager.IsPlatformSupported)
            {
                return;
            }

            //Check if we even need an icon.
            if (!isTurboActive || WindowState.Minimized != this.WindowState)
            {
                //Remove the overlay icon.
                try
                {
                    taskbar.SetOverlayIcon(this, null, null);
                }
                catch (Exception e)
                {
                    Logging.LogException(e, "Error while trying to remove overlay icon.");
                }
            }
            else
            {
                BitmapFrame tbIcon = BitmapFrame.Create(new Uri("pack://application:,,,/Graphics/tb-on.ico"));
                PngBitmapEncoder tbIconEncoder = new PngBitmapEncoder();
                tbIconEncoder.Frames.Add(tbIcon);

                using (MemoryStream outStream = new MemoryStream())
                {
                    tbIconEncoder.Save(outStream);
                    InteropBitmap bitmap = new InteropBitmap(outStream);
                    InteropIcon icon = InteropIcon.FromHandle(bitmap.GetHicon());
                    bitmap.Dispose();
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            TaskbarManager.Instance.SetOverlayIcon(this, icon, Application.Current.Resources["turboIndicatorAccessibilityString"].ToString());
                        }
                        catch (Exception e)
                        {
                            Logging.LogException(e, "Error while trying to set overlay icon.");
                        }
                        finally
                        {
                            // The taskbar keeps its own copy, so the handle GetHicon made is freed here.
                            NativeMethods.DestroyIcon(icon.Handle);
                        }
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }

        #endregion


        #region Methods (UI)

        void InitializeView()
        {
            //Only set the frame rate override if it was specified.
            if (viewModel.DesiredFrameRate > 0)
            {
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(System.Windows.Media.MediaTimeline), new FrameworkPropertyMetadata
                {
                    DefaultValue = viewModel.DesiredFrameRate
                });
            }

            //Topmost
            this.Topmost = viewModel.IsAlwaysOnTopEnabled;

            //Stored position and size.
            this.Left = viewModel.MainWindowLeft;
            this.Top = viewModel.MainWindowTop;
            UpdateWindowSize();


            //Load views
            LoadViews(viewModel.FloatingViewCollection);
        }

        void CloseViews(IEnumerable<IView> views)
        {
            foreach (IView view in views)
            {
                if (floatingViewLookup.ContainsKey(view))
                {
                    FloatingViewBase floatingView = floatingViewLookup[view];
                    floatingView.Close();
                    floatingViewLookup.Remove(view);
                }
            }
        }

        void LoadViews(IEnumerable<IView> views)
        {
            foreach (IView view in views)
            {
                FloatingViewBase floatingView = new FloatingViewBase(view);
                floatingView.Owner = this;
                floatingView.Width = 25.0;
                floatingView.Height = 25.0;
                floatingView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                floatingViewLookup[view] = floatingView;
                floatingView.Show();
            }

            UpdateFloatingViewLocation(views);
        }

        void UpdateFloatingViewLocation()
        {
            UpdateFloatingViewLocation(viewModel.FloatingViewCollection);
        }

        void UpdateFloatingViewLocation(IEnumerable<IView> views)
        {
            foreach (IView view in views)
            {
                floatingViewLookup[view].Top = this.Top + (this.Height / 2.0);
                floatingViewLookup[view].Left = this.Left + (this.Width / 2.0);
            }
        }

        void Commit()
        {
            viewModel.MainWindowTop = this.Top;
            viewModel.MainWindowLeft = this.Left;
            viewModel.Commit();
        }

        /// <summary>
        /// Centers and displays a window in Modal mode.
        /// </summary>
        /// <param name="w"></param>
        void ShowWindow(Window w)
        {
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            w.Owner = this;
            w.ShowDialog();
        }

        #endregion

        #endregion

        #region Event Handlers

        #region Window

        /// <summary>
        /// On load adorn the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Portability", "CA1903")]
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            //Disable Aero Peek
            StartupHelper.DisableAeroPeek(hwnd);

            //Add a native windows messages hook.
            System.Windows.Interop.HwndSource.FromHwnd(hwnd).AddHook(new System.Windows.Interop.HwndSourceHook(OnNativeWindowMessage));

            //Abort if we had a startup exception.
            if (null != StartupHelper.StartupException)
            {
                ((App)Application.Current).DisplayError();
                return;
            }

            InitializeView();

            //Check features and raise alerts as necessary.
            if (!viewModel.IsTurboBoostEnabled)
            {
                ShowWindow(new TurboDisabledWindow());
            }

            if (!viewModel.IsSpeedStepEnabled)
            {
                ShowWindow(new SpeedStepDisabledWindow());
            }
        }

        void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                IoC.Resolve<IAppModel>().StopData();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "MainWindow::Window_Closed");
            }
            this.Commit();
        }

        void processorNameString_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Native Windows Message handling.

        IntPtr OnNativeWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
#if DEBUG
            //Log all messages to handle/
            System.Diagnostics.Debug.WriteLine(String.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}], wParam = 0x{1:X8}, lParam = 0x{2:X8}", msg, wParam.ToInt64(), lParam.ToInt64()));
#endif

            switch ((uint)msg)
            {
                case (int)WindowMessages.WM_SYSCOMMAND:
                    if (wParam.ToInt32() == (int)WindowMessages.SC_MINIMIZE)
                    {
                        this.Minimize();
                        handled = true;
                    }
                    else if (wParam.ToInt32() == (int)WindowMessages.SC_RESTORE)
                    {
                        this.Restore();
                        handled = true;
                    }
                    break;
            }

            return IntPtr.Zero;
        }


        #endregion

        #region Misc Event handlers

        void optionsButton_Click(object sender, RoutedEventArgs e)
        {
            //Show the Contex Menu.
            optionsButton.ContextMenu.PlacementTarget = this;
            optionsButton.ContextMenu.IsOpen = true;
        }

        [SuppressMessage("Microsoft.Portability", "CA1903")]
        void ResizeWindow_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            string windowSize = WindowSizePreferences.DimensionsName((WindowSize)item.Tag);

            //Set the view model's property.
            viewModel.SetWindowSize(windowSize);
        }

        [SuppressMessage("Microsoft.Portability", "CA1903", Justification = "Target systems have .NET Framework 3.5 SP1, which have this member.")]
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Equals(e.PropertyName, "IsAlwaysOnTopEnabled", StringComparison.OrdinalIgnoreCase))
            {
                Topmost = viewModel.IsAlwaysOnTopEnabled;
            }
            else if (String.Equals(e.PropertyName, "MainWindowWidth", StringComparison.OrdinalIgnoreCase) ||
                    (String.Equals(e.PropertyName, "MainWindowHeight", StringComparison.OrdinalIgnoreCase)))
            {
                UpdateWindowSize();
            }
            else if (String.Equals(e.PropertyName, "IsTurboActive", StringComparison.OrdinalIgnoreCase))
            {
                this.Dispatcher.BeginInvoke(new Action(() => ToggleTurboOverlay(viewModel.IsTurboActive)), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        [SuppressMessage("Microsoft.Portability", "CA1903", Justification = "Target systems have .NET Framework 3.5 SP1, which have this member.")]
        void UpdateWindowSize()
        {
            //Set and animate the window size.
            DoubleAnimation widthAnimation = new DoubleAnimation(viewModel.MainWindowWidth, RESIZE_ANIMATION_TIMESPAN);
            DoubleAnimation heightAnimation = new DoubleAnimation(viewModel.MainWindowHeight, RESIZE_ANIMATION_TIMESPAN);

            Storyboard resizeWindowStoryboard = new Storyboard()
            {
                BeginTime = TimeSpan.FromMilliseconds(0)
            };

            resizeWindowStoryboard.Children.Add(widthAnimation);
            resizeWindowStoryboard.Children.Add(heightAnimation);

            Storyboard.SetTarget(widthAnimation, this);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(WidthProperty));
            Storyboard.SetTarget(heightAnimation, this);
            Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(HeightProperty));
            resizeWindowStoryboard.Begin();
        }

        void OnViewCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                LoadViews(e.NewItems.Cast<IView>());
            }

            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                CloseViews(e.OldItems.Cast<IView>());
            }
        }

        void errorWindow_Closed(object sender, EventArgs e)
        {
            Close();
        }

        void minimizeButton_Click(object sender, RoutedEventArgs e)
        {
            Minimize();
        }

        void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, "MainWindow::Window_MouseLeftButtonDown");
            }
        }

        void Window_LocationChanged(object sender, EventArgs e)
        {
            UpdateFloatingViewLocation();
        }

        #endregion

        #region Button handling.

        void IntelLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(viewModel.IntelHomeUrl);
        }

        private void cpuBadgeButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(viewModel.ProcessorFamilyUrl);
        }

        void leftNavigationButton_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetPreviousView();
        }

        void rightNavigationButton_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetNextView();
        }

        #endregion

        private void mainWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Forces the Island to save its position in its preferences file.
            Commit();
        }

        void PreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            bool handled = false;

            // Determine whether the modifier keys are pressed
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
            {
                if (e.Key == Key.O || e.SystemKey == Key.O)
                {
                    // Open the context menu
                    ContextMenu contextMenu = this.TryFindResource("GlobalContextMenu") as ContextMenu;
                    if (contextMenu != null)
                    {
                        contextMenu.PlacementTarget = this;
                        ContextMenuService.SetPlacement(contextMenu, System.Windows.Controls.Primitives.PlacementMode.Center);
                        contextMenu.IsOpen = true;
                        handled = true;
                    }
                }
            }

            if (handled)
                e.Handled = true;
            else
                base.OnPreviewKeyDown(e);
        }

        void KeyDownHandler(object sender, KeyEventArgs e)
        {
            bool handled = false;

            switch (e.Key)
            {
                case Key.Left:
                    this.viewModel.SetPreviousView();
                    handled = true;
                    break;
                case Key.Right:
                    this.viewModel.SetNextView();
                    handled = true;
                    break;
            }

            if (handled)
                e.Handled = true;
            else
                base.OnKeyDown(e);
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using SignalIslandUi.Utilities;

namespace SignalIslandUi.ViewModels
{
	internal class MainWindowViewModel : ViewModelBase<MainWindowViewModel>
	{
		/// <summary>
		/// A local member copy of the dispatcher object for the form. This is used for marshalling calls that come in on a back ground thread to the foreground thread.
		/// </summary>
		private Dispatcher dispatcher;

		/// <summary>
		/// Local member of the model
		/// </summary>
		private IAppModel appModel;

		/// <summary>
		/// The floating view manager
		/// </summary>
		private FloatingViewManager floatingViewManager;

		/// <summary>
		/// The docked view manager
		/// </summary>
		private DockedViewManager dockedViewManager;

		/// <summary>
		/// Storage of Preferences
		/// </summary>
		private IPreferenceManager prefManager;

		/// <summary>
		/// Determines the state of IsAlwaysOnTopEnabled
		/// </summary>
		private bool isAlwaysOnTopEnabled;

		/// <summary>
		/// Gets a value indicating whether this instance is initialized.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
		/// </value>
		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Gets Set Window Top.
		/// </summary>
		public double MainWindowTop { get; set; }

		/// <summary>
		/// Gets Set Window Left.
		/// </summary>
		public double MainWindowLeft { get; set; }

		/// <summary>
		/// Gets the Frame Rate used for Animation.
		/// </summary>
		public int DesiredFrameRate { get; protected set; }

		/// <summary>
		/// Gets the width of the main window.
		/// </summary>
		public double MainWindowWidth { get; protected set; }

		/// <summary>
		/// Gets the height of the main window.
		/// </summary>
		public double MainWindowHeight { get; protected set; }

		/// <summary>
		/// Gets IsAlwaysOnTopEnabled
		/// </summary>
		public bool IsAlwaysOnTopEnabled
		{
			// Reads only the cached field; the stored preference is loaded into it once, in
			// LoadPreferences.
			get { return this.isAlwaysOnTopEnabled; }
			set
			{
				// The setter writes to the registry on every assignment, including assignments
				// that do not change the value, and Write rethrows on failure, so a registry error
				// reaches the binding.
				this.isAlwaysOnTopEnabled = value;
				this.prefManager.Write("IsAlwaysOnTop", this.isAlwaysOnTopEnabled);
				NotifyPropertyChanged(x => x.IsAlwaysOnTopEnabled);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is load on startup enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is load on startup enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsLoadOnStartupEnabled
		{
			// The value is not cached. Each read checks the file system for the startup shortcut,
			// so the value follows changes made outside the app.
			get
			{
				return this.prefManager.IsStartupEnabled;
			}

			set
			{
				// This only asks the preference manager to add or remove the shortcut. The getter
				// then reports whether the file really exists, so a copy that fails silently shows
				// as unchecked after the notification.
				if (value)
				{
					this.prefManager.EnableLoadOnStartup();
				}
				else
				{
					this.prefManager.DisableLoadOnStartup();
				}

				NotifyPropertyChanged(x => x.IsLoadOnStartupEnabled);
			}
		}

		/// <summary>
		/// Gets a value indicating whether is docked view navigation enabled. If there's more than one docked View, return true
		/// </summary>
		/// <value>
		/// <c>true</c> if is docked view navigation enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsDockedViewNavigationEnabled { get; protected set; }

		/// <summary>
		/// Gets a value indicating whether this instance is Sandy Bridge.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is sandy bridge; otherwise, <c>false</c>.
		/// </value>
		public bool IsSandyBridge { get; protected set; }

		/// <summary>
		/// Gets the floating view collection.
		/// </summary>
		/// <value>
		/// The floating view collection.
		/// </value>
		public ObservableCollection<IView> FloatingViewCollection { get; protected set; }

		/// <summary>
		/// Gets a value indicating whether this instance is speed step enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is speed step enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsSpeedStepEnabled { get; protected set; }

		/// <summary>
		/// Gets a value indicating whether this instance is turbo active which means is the system boosting the clocks
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is turbo active; otherwise, <c>false</c>.
		/// </value>
		public bool IsTurboActive { get; protected set; }

		/// <summary>
		/// Gets a value indicating whether this instance is turbo boost enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is turbo boost enabled; otherwise, <c>false</c>.
		/// </value>
		public bool IsTurboBoostEnabled { get; protected set; }

		/// <summary>
		/// Gets the home url of Intel.com
		/// </summary>
		/// <value>
		/// The intel home URL.
		/// </value>
		public string IntelHomeUrl { get; protected set; }

		/// <summary>
		/// Gets the processor family URL.
		/// </summary>
		/// <value>
		/// The processor family URL.
		/// </value>
		public string ProcessorFamilyUrl { get; protected set; }

		/// <summary>
		/// Gets the name of the processor.
		/// </summary>
		/// <value>
		/// The name of the processor.
		/// </value>
		public string ProcessorName { get; protected set; }

		/// <summary>
		/// Gets the processor badge image URI string.
		/// </summary>
		/// <value>
		/// The processor badge image URI string.
		/// </value>
		public string ProcessorBadgeImageUriString { get; protected set; }

		/// <summary>
		/// Gets the sold as frequency.
		/// </summary>
		/// <value>
		/// The sold as frequency.
		/// </value>
		public double SoldAsFrequency { get; protected set; }

		/// <summary>
		/// Gets the sold as frequency string used for marketing e.g "1.33 GHz"
		/// </summary>
		public string SoldAsFrequencyString
		{
			get
			{
				// Two fixed decimals in the user's culture. For example, 1.33 can show as "1.33"
				// or "1,33", depending on the culture.
				return string.Format(
					CultureInfo.CurrentCulture,
					"{0:F2}",
					this.SoldAsFrequency);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MainWindowViewModel"/> class.
		/// </summary>
		/// <param name="dispatcher">The dispatcher.</param>
		public MainWindowViewModel(Dispatcher dispatcher)
		{
			// Preferences are loaded here, before Initialize runs. The window bindings therefore
			// get size and position values before the processor model is resolved.
			this.dispatcher = dispatcher;
			this.IsInitialized = false;
			this.PreInitializeViewModel();
		}

		/// <summary>
		/// Commits this instance to the persisted store.
		/// </summary>
		public void Commit()
		{
			// Save always on top state
			this.prefManager.Write("IsAlwaysOnTop", this.IsAlwaysOnTopEnabled);

			// Make sure windows isn't minimized
			if (this.MainWindowLeft >= 0 && this.MainWindowTop >= 0)
			{
				// Save location of the window
				this.SaveWindowLocation(this.MainWindowLeft, this.MainWindowTop);
			}

			// Save type of current docked view
			this.SaveCurrentView();
		}

		/// <summary>
		/// Changes the current view to that of the previous view
		/// </summary>
		public void SetPreviousView()
		{
			// With one docked view or none, Initialize leaves this flag false, so navigation does
			// nothing.
			if (this.IsDockedViewNavigationEnabled)
			{
				// Order matters. Previous and Next are read again after SetView, so they are
				// relative to the new current view. The view deactivated here is the one that
				// follows the new current view, which is normally the view just left.
				this.dockedViewManager.PreviousView.Activate();
				this.dockedViewManager.SetView(this.dockedViewManager.PreviousView);
				this.dockedViewManager.NextView.Deactivate();
			}
		}

		/// <summary>
		/// Changes the current view to that of the next view
		/// </summary>
		public void SetNextView()
		{
			if (this.IsDockedViewNavigationEnabled)
			{
				// Same pattern as SetPreviousView. After SetView moves forward, PreviousView
				// refers to the view that was current before.
				this.dockedViewManager.NextView.Activate();
				this.dockedViewManager.SetView(this.dockedViewManager.NextView);
				this.dockedViewManager.PreviousView.Deactivate();
			}
		}

		/// <summary>
		/// Resumes this instance.
		/// </summary>
		public override void Resume()
		{
			// Activate any views
			if (this.dockedViewManager.CurrentView != null)
			{
				this.dockedViewManager.CurrentView.Activate();
			}
		}

		/// <summary>
		/// Sets the window resolution.
		/// </summary>
		/// <param name="key">The key.</param>
		public void SetWindowSize(string key)
		{
			// If there is no stored value for the key, the size stays as it is and no
			// notifications are raised.
			string value;
			if (this.prefManager.TryRead(key, out value))
			{
				// Parse the string for machine readable pair
				string[] dimensions = value.Split(',');

				// Stored values are parsed with the invariant culture, as LoadPreferences does. A
				// value with fewer than two parts throws here, because this code has no try/catch.
				double width = Convert.ToDouble(dimensions[0], CultureInfo.InvariantCulture);
				double height = Convert.ToDouble(dimensions[1], CultureInfo.InvariantCulture);

				// Negative sizes are clamped to 0 so the window is never given a negative size.
				this.MainWindowWidth = Math.Max(0, width);
				this.MainWindowHeight = Math.Max(0, height);

				// The raw pair is copied into CurrentWindowDimensions so that LoadPreferences
				// restores this size on the next start.
				this.prefManager.Write("CurrentWindowDimensions", value);
				this.NotifyPropertyChanged(x => x.MainWindowHeight, x => x.MainWindowWidth, x => x.IsSmallView);
			}
		}

		/// <summary>
		/// Suspends this instance.
		/// </summary>
		public override void Suspend()
		{
			// Deactivate any views
			if (this.dockedViewManager.CurrentView != null)
			{
				this.dockedViewManager.CurrentView.Deactivate();
			}
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
			// Cleared first so that IsInitialized is true only after every step below has
			// completed, including event wiring.
			this.IsInitialized = false;

			// The model is resolved here and not in the constructor, so every member that uses
			// appModel requires Initialize to have run first.
			this.appModel = IoC.Resolve<IAppModel>();

			// Determine if we are Sandy Bridge
			this.IsSandyBridge = IntelPlatformType.platformSandyBridge == this.appModel.ProcessorInfo.IntelPlatform;
			this.NotifyPropertyChanged(x => x.IsSandyBridge);

			// If the baseFreq is the same as the min, then SpeedStep is disabled
			this.IsSpeedStepEnabled = (this.appModel.TurboData.BaseFrequency != this.appModel.TurboData.MinSpeedStepFrequency);
			this.NotifyPropertyChanged(x => x.IsSpeedStepEnabled);

			// Update whether turbo is enabled
			this.IsTurboBoostEnabled = this.appModel.ProcessorInfo.IsTurboBoostEnabled;
			this.NotifyPropertyChanged(x => x.IsTurboBoostEnabled);

			// Is Docked View Navigation enabled
			this.IsDockedViewNavigationEnabled = this.dockedViewManager.Views.Count > 1;
			// Computed once, so docked views added later do not enable navigation.
			this.NotifyPropertyChanged(x => x.IsDockedViewNavigationEnabled);

			// Get the Intel Home URL from the resources.  This will be used by the NavigateTo action for all things Intel
			this.IntelHomeUrl = (string)Application.Current.FindResource("intelHomePageUrl");
			this.NotifyPropertyChanged(x => x.IntelHomeUrl);

			// Update the processor name and any href's this view might have
			this.Refresh();

			// Update turbo state
			this.OnTurboChanged();

			// Add any floating view's that are assigned to the floating view manager
			foreach (var x in this.floatingViewManager.Views)
			{
				// Existing floating views are copied before subscribing to ViewAdded. A view added
				// in between is still handled, because OnViewAdded skips views that are already in
				// the collection.
				this.FloatingViewCollection.Add(x);
			}

			// Wire up to the models events
			this.appModel.ProcessorInfoChanged += this.Refresh;
			this.appModel.TurboDataChanged += this.OnTurboChanged;

			// Finally Wire up this views events.
			this.floatingViewManager.ViewAdded += this.OnViewAdded;
			this.floatingViewManager.ViewRemoved += this.OnViewRemoved;

			// Initialize is not guarded against running twice. A second call would subscribe the
			// handlers again and add the floating views again.
			this.IsInitialized = true;
		}

		#region Private Helper Methods

		/// <summary>
		/// Delay view model initialization until we have been bound to the main window.
		/// </summary>
		private void PreInitializeViewModel()
		{
			// Get our preference manager
			this.prefManager = IoC.Resolve<IPreferenceManager>();

			// Create floating view collection for animations.
			this.FloatingViewCollection = new ObservableCollection<IView>();

			// Decorator for the floating view managers
			this.floatingViewManager = IoC.Resolve<FloatingViewManager>();

			// Decorator for the docked view managers
			this.dockedViewManager = IoC.Resolve<DockedViewManager>();

			// Initialize all known preferences
			this.LoadPreferences();
		}

		/// <summary>
		/// Loads the preferences stored in the registry
		/// </summary>
		private void LoadPreferences()
		{
			// Used to convert stored values in strings into number
			string pref, converter;

			// Parse the window dimensions from the registry(stored as text)
			if (this.prefManager.TryRead("CurrentWindowDimensions", out converter))
			{
				// A malformed or single-part value, such as "400", falls back to the defaults
				// below.
				try
				{
					// Convert our stored string into range-able numbers
					string[] dimensions = converter.Split(',');
					double wDouble = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
					double hDouble = double.Parse(dimensions[1], CultureInfo.InvariantCulture);

					this.MainWindowWidth = wDouble;
					this.MainWindowHeight = hDouble;
				}
				catch
				{
					// Stored dimensions did not convert properly on load, so load default values
					this.MainWindowWidth = 378;
					this.MainWindowHeight = 400;
				}
			}

			// Parse "window location" from registry(stored as a string)
			if (this.prefManager.TryRead("WindowLocation", out converter))
			{
				// If the stored location is malformed, Left and Top stay at their defaults of 0.
				try
				{
					// Parse the window dimensions and convert them into a range-able number
					string[] dimensions = converter.Split(',');

					// Set the location of the window in ViewModel
					double leftDouble = double.Parse(dimensions[0], CultureInfo.InvariantCulture);
					double topDouble = double.Parse(dimensions[1], CultureInfo.InvariantCulture);

					this.MainWindowLeft = leftDouble;
					this.MainWindowTop = topDouble;

					// Update view to restore location of TurboBoost View
					this.NotifyPropertyChanged(x => x.MainWindowLeft, x => x.MainWindowTop);
				}
				catch
				{
				}
			}
			else
			{
				// With no saved location, the window is placed at the top-right of the primary
				// screen. For example, with a screen width of 1920 and a window width of 400, Left
				// is 1520.
				this.MainWindowTop = 0;
				this.MainWindowLeft = SystemParameters.FullPrimaryScreenWidth - this.MainWindowWidth;
			}

			// Update view to restore dimensions of window, either to default or dimensions stored in registry
			this.NotifyPropertyChanged(x => x.MainWindowWidth, x => x.MainWindowHeight);

			int value = 0;
			// If the value cannot be parsed, DesiredFrameRate stays 0.
			if (int.TryParse(this.prefManager.Read<string>("DesiredFrameRate"), out value))
			{
				this.DesiredFrameRate = value;
				this.NotifyPropertyChanged(x => x.DesiredFrameRate);
			}

			// Handle Preference for IsAlwaysOnTopEnable
			this.prefManager.TryRead("IsAlwaysOnTop", out pref);
			// Parse failure or a missing value leaves the field false. The field is written
			// directly so the setter does not write the value back to the registry.
			bool.TryParse(pref, out this.isAlwaysOnTopEnabled);
			this.NotifyPropertyChanged(x => x.IsAlwaysOnTopEnabled);

			// Get IsLoadOnStartupEnabled
			this.NotifyPropertyChanged(x => x.IsLoadOnStartupEnabled);
		}

		/// <summary>
		/// Called when a view has been added to the view manager's Views collection
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnViewAdded(object sender, EventArgs e)
		{
			// Ensure the event was generated from Floating View Manager's ViewAdded event
			if (!(e is ViewManagerEventArgs))
			{
				return;
			}

			// Get the View that was added
			IView view = (e as ViewManagerEventArgs).View;

			// Guards against duplicates when a view was already copied in during Initialize.
			if (!this.FloatingViewCollection.Contains(view))
			{
				this.FloatingViewCollection.Add(view);
			}
		}

		/// <summary>
		/// Called when a view has been removed the view manager's Views collection
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnViewRemoved(object sender, EventArgs e)
		{
			// Ensure the event was generated from Floating View Manager's ViewRemoved event
			if (!(e is ViewManagerEventArgs))
			{
				return;
			}

			// Get the View that was removed
			IView view = (e as ViewManagerEventArgs).View;

			if (this.FloatingViewCollection.Contains(view))
			{
				this.FloatingViewCollection.Remove(view);
			}
		}

		/// <summary>
		/// Save the type of docked view that is currently active.
		/// </summary>
		private void SaveCurrentView()
		{
			this.dockedViewManager.SaveCurrentView();
		}

		/// <summary>
		/// Stores the current location of the main window
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		private void SaveWindowLocation(double left, double top)
		{
			// Invariant formatting here matches the invariant parsing in LoadPreferences. For
			// example, left 1520.5 and top 0 are stored as "1520.5,0".
			this.prefManager.Write(
				"WindowLocation",
				string.Format(
					CultureInfo.InvariantCulture,
					"{0},{1}",
					left,
					top));
		}

		/// <summary>
		/// Forces a screen update
		/// </summary>
		private void Refresh()
		{
			// Read once so that the name and frequency both come from the same snapshot.
			var processorInfo = this.appModel.ProcessorInfo;

			this.UpdateProcessorName(processorInfo);
			this.UpdateSoldAsFrequency(processorInfo);
		}

		/// <summary>
		/// Called when [turbo data changed].
		/// </summary>
		private void OnTurboChanged()
		{
			TurboDataRaw turboData = this.appModel.TurboData;

			// Energy saver mode always reports not boosting. Otherwise, running at or above the
			// base frequency counts as active. For example, with a base of 2.4 GHz, a current
			// frequency of 2.4 GHz counts as active.
			bool newState = !turboData.IsEnergySaverActive && turboData.CurrentFrequency >= turboData.BaseFrequency;

			// Only send updates if the state has changed
			if (this.IsTurboActive != newState)
			{
				this.IsTurboActive = newState;
				NotifyPropertyChanged(x => x.IsTurboActive);
			}
		}

		/// <summary>
		/// Updates the name of the processor.
		/// </summary>
		/// <param name="processorInfo">The processor info.</param>
		private void UpdateProcessorName(ProcessorInfoRaw processorInfo)
		{
			// The badge and family URL are recalculated only when the name changes. A change of
			// platform or type under the same name is not picked up.
			if (this.ProcessorName != processorInfo.ProcessorName)
			{
				this.ProcessorName = processorInfo.ProcessorName;
				// This reads the platform from appModel and not from the argument. Both come from
				// the same ProcessorInfo here.
				this.ProcessorBadgeImageUriString = this.GetProcessorBadge(processorInfo.ProcessorType);
				this.ProcessorFamilyUrl = this.GetProcessorFamilyUrl(processorInfo);

				// Signal the front end that this this prop has changed
				this.NotifyPropertyChanged(x => x.ProcessorBadgeImageUriString);
				this.NotifyPropertyChanged(x => x.ProcessorName);
			}
		}

		/// <summary>
		/// Gets the processor family URL by matching data from the Intel Platform(NHM,SNB,IVB) and the type of processor(Core i3,i5,i7 etc). Return the global "cpuUndefinedHomePageUrl" on failure
		/// </summary>
		/// <param name="processor">The processor.</param>
		/// <returns>Returns a String Uri to the processors home page. "cpuUndefinedHomePageUrl" on failure</returns>
		private string GetProcessorFamilyUrl(ProcessorInfoRaw processor)
		{
			// Here is our processor match section done in Linq
			var lookupTable = new[] 
			{ 
				new { Platform = IntelPlatformType.platformNehalem, Type = ProcessorType.i3Processor, ResourceName = "cpui3NhmHomePageUrl" },
				new { Platform = IntelPlatformType.platformNehalem, Type = ProcessorType.i5Processor, ResourceName = "cpui5NhmHomePageUrl" },
				new { Platform = IntelPlatformType.platformNehalem, Type = ProcessorType.i7Processor, ResourceName = "cpui7NhmHomePageUrl" },
				new { Platform = IntelPlatformType.platformNehalem, Type = ProcessorType.i7ExtremeProcessor, ResourceName = "cpui7xNhmHomePageUrl" },
				new { Platform = IntelPlatformType.platformSandyBridge, Type = ProcessorType.i3Processor, ResourceName = "cpui3SnbHomePageUrl" },
				new { Platform = IntelPlatformType.platformSandyBridge, Type = ProcessorType.i5Processor, ResourceName = "cpui5SnbHomePageUrl" },
				new { Platform = IntelPlatformType.platformSandyBridge, Type = ProcessorType.i7Processor, ResourceName = "cpui7SnbHomePageUrl" },
				new { Platform = IntelPlatformType.platformSandyBridge, Type = ProcessorType.i7ExtremeProcessor, ResourceName = "cpui7xSnbHomePageUrl" } 
			};
			// SingleOrDefault throws if two rows match. Each platform and type pair must appear at
			// most once in the table.
			var cpu = Enumerable.Where(lookupTable, x => x.Platform == processor.IntelPlatform && x.Type == processor.ProcessorType).SingleOrDefault();
			var resourceName = (cpu == null ? "cpuUndefinedHomePageUrl" : cpu.ResourceName);

			return (string)Application.Current.FindResource(resourceName);
		}

		/// <summary>
		/// Gets the processor badge based on processor type.
		/// </summary>
		/// <param name="processorType">Type of the processor.</param>
		private string GetProcessorBadge(ProcessorType processorType)
		{
			string cpuBadgeFile;

			// Form Command String
			string cmd = string.Format(
				CultureInfo.InvariantCulture, "{0}|{1}", processorType.ToString(), this.appModel.ProcessorInfo.IntelPlatform.ToString());

			// The key has the form "Type|Platform", using the enum names. Renaming an enum member
			// breaks the matching without any error.
			switch (cmd)
			{
				case "i3Processor|platformNehalem":
					cpuBadgeFile = "../Graphics/i3.png";
					break;
				case "i3Processor|platformSandyBridge":
				case "i3Processor|platformIvyBridge":
					cpuBadgeFile = "../Graphics/i3-snb.png";
					break;
				case "i5Processor|platformNehalem":
					cpuBadgeFile = "../Graphics/i5.png";
					break;
				case "i5Processor|platformSandyBridge":
				case "i5Processor|platformIvyBridge":
					cpuBadgeFile = "../Graphics/i5-snb.png";
					break;
				case "i7Processor|platformNehalem":
					cpuBadgeFile = "../Graphics/i7.png";
					break;
				case "i7Processor|platformSandyBridge":
				case "i7Processor|platformIvyBridge":
					cpuBadgeFile = "../Graphics/i7-snb.png";
					break;
				case "i7ExtremeProcessor|platformNehalem":
					cpuBadgeFile = "../Graphics/i7x.png";
					break;
				case "i7ExtremeProcessor|platformSandyBridge":
				case "i7ExtremeProcessor|platformIvyBridge":
					cpuBadgeFile = "../Graphics/i7x-snb.png";
					break;
				default:
					// An unmatched combination gives an empty path, which binds as no badge.
					cpuBadgeFile = string.Empty;
					break;
			}

			return cpuBadgeFile;
		}

		/// <summary>
		/// Updates the sold As frequency.
		/// </summary>
		/// <param name="processorInfo">The processor info.</param>
		private void UpdateSoldAsFrequency(ProcessorInfoRaw processorInfo)
		{
			// Exact double comparison. ChangeUnits is deterministic for the same input, so an
			// unchanged value does not raise a notification.
			if (this.SoldAsFrequency != ConversionHelper.ChangeUnits(processorInfo.SoldAsFrequency))
			{
				this.SoldAsFrequency = ConversionHelper.ChangeUnits(processorInfo.SoldAsFrequency);

				// Signal the front end that this this prop has changed
				this.NotifyPropertyChanged(x => x.SoldAsFrequency);
			}
		}

		#endregion Private Helper Methods
	}

	/// <summary>
	/// Generic command class
	/// </summary>
	internal class GenericMainWindowCommand : ICommand
	{
		/// <summary>
		/// The parent Viewmodel of this command
		/// </summary>
		private MainWindowViewModel viewModel;

		/// <summary>
		/// The generic delegate that any class can subscribe to
		/// </summary>
		public delegate void GenericDelegate();

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		/// <value>
		/// The command.
		/// </value>
		public GenericDelegate Command { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericMainWindowCommand"/> class.
		/// </summary>
		/// <param name="viewModel">The view model.</param>
		public GenericMainWindowCommand(MainWindowViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		#region ICommand Members

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
		/// <returns>
		/// true if this command can be executed; otherwise, false.
		/// </returns>
		public bool CanExecute(object parameter)
		{
			// Always return true - this is a general command that is always valid.
			return true;
		}

		/// <summary>
		/// Occurs when a change is made that affects whether or not the command should execute.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Defines the method to be called when the command is invoked.
		/// </summary>
		/// <param name="parameter">Data used by the command.  If the command does not require data to be passed,
		///  this object can be set to null.</param>
		public void Execute(object parameter)
		{
			// This throws if Command has not been assigned before execution.
			this.Command();
		}

		#endregion
	}
}

/*
 * Docked package view that binds to a PackageViewModel and shows or hides its energy saver control
 * and package frequency from two view model flags. The constructor loads the XAML and creates the
 * view model. Binding, the first visibility pass and the PropertyChanged subscription follow only
 * when the view reports itself available. Activate and Deactivate resume or suspend the view model
 * and queue the view's visibility change on the Dispatcher.
 */
using System;
using System.ComponentModel;
using SignalIslandUi.Enumerations;
using SignalIslandUi.Interfaces;
using SignalIslandUi.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace SignalIslandUi.Views
{
    /// <summary>
    /// This class represents docked IPackageView view
    /// </summary>
    public partial class PackageView : UserControl, IDockedView
    {
        #region Fields
        private PackageViewModel viewModel;
        #endregion

        public PackageView()
        {
            InitializeComponent();
            InitializeView();
        }

        private void InitializeView()
        {
            // Guards against creating a second view model if this runs again.
            if (viewModel != null) return;

            // The view model is created before the availability check, so Activate and Deactivate
            // always have one to resume or suspend.
            viewModel = new PackageViewModel(Dispatcher);

            if (!(this as IView).IsViewAvailable) return;

            DataContext = viewModel;

            ResetFrequencyVisibility();

            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        [SuppressMessage("Microsoft.Portability", "CA1903")]
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsProcessorTurboActive":
                case "IsEnergySaverActive":
                    // Queued on the Dispatcher so visibility changes run on the UI thread,
                    // whichever thread raised the event. Only these properties trigger a reset.
                    Dispatcher.BeginInvoke(new Action(() => ResetFrequencyVisibility()),
                                           DispatcherPriority.Normal);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Maps each flag to Visible or Hidden rather than Collapsed, so both elements keep their
        /// layout space while hidden.
        /// </summary>
        private void ResetFrequencyVisibility()
        {
            energySaverControl.Visibility = viewModel.IsEnergySaverActive ? Visibility.Visible : Visibility.Hidden;
            PackageFrequency.Visibility = viewModel.IsProcessorTurboActive ? Visibility.Visible : Visibility.Hidden;
        }

        #region IView Members
        /// <summary>
        /// The view's name is its type's full name, for example SignalIslandUi.Views.PackageView.
        /// </summary>
        string IView.Name { get { return GetType().FullName; } }

        bool IView.IsViewAvailable { get { return false; } }

        [SuppressMessage("Microsoft.Portability", "CA1903")]
        void IView.Activate()
        {
            viewModel.Resume();
            Dispatcher.BeginInvoke(new Action(() => { Visibility = Visibility.Visible; }),
                                       DispatcherPriority.Normal);
        }

        [SuppressMessage("Microsoft.Portability", "CA1903")]
        void IView.Deactivate()
        {
            viewModel.Suspend();
            Dispatcher.BeginInvoke(new Action(() => { Visibility = Visibility.Collapsed; }),
                                        DispatcherPriority.Normal);
        }

        #endregion
    }
}

/*
 * Mirrors the docked view manager's current view into a one-item observable collection for binding
 * and forwards next and previous requests to the manager. The constructor resolves the manager
 * from IoC and subscribes only outside the designer; Suspend detaches the handler and Resume
 * reseeds and reattaches it.
 */
using System;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using SignalIslandCommon;
using SignalIslandUi.Interfaces;
using SignalIslandUi.Managers;
using System.Diagnostics.CodeAnalysis;

namespace SignalIslandUi.ViewModels
{
    class DockedViewModel : ViewModelBase<DockedViewModel>
    {
        private Dispatcher dispatcher;
        private DockedViewManager manager;

        public ObservableCollection<IView> CurrentViews
        {
            get;
            protected set;
        }

        public DockedViewModel(Dispatcher dispatcher)
        {
            this.CurrentViews = new ObservableCollection<IView>();

            this.dispatcher = dispatcher;

            // In the designer no manager is resolved and the collection stays empty.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                this.manager = IoC.Resolve<DockedViewManager>();

                this.InitializeViewModel();
            }
        }

        public void SetNextView()
        {
            this.manager.SetView(this.manager.NextView);
        }

        public void SetPreviousView()
        {
            this.manager.SetView(this.manager.PreviousView);
        }

        private void InitializeViewModel()
        {
            // Seeds the collection with the current view before listening, passing null as the
            // previous view.
            this.OnViewChanged(null, this.manager.CurrentView);
            this.manager.ViewChanged += new ViewChangedDelegate(this.OnViewChanged);
        }

        public override void Resume()
        {
            // Detached first, so resuming twice does not attach the handler twice.
            this.Suspend();
            this.InitializeViewModel();
        }

        public override void Suspend()
        {
            // A fresh delegate still removes the handler because delegates compare by target and
            // method; removing one not attached does nothing.
            this.manager.ViewChanged -= new ViewChangedDelegate(this.OnViewChanged);
        }

        [SuppressMessage("Microsoft.Portability", "CA1903")]
        private void OnViewChanged(IView oldView, IView newView)
        {
            // Queued on the captured dispatcher so the bound collection changes on its thread,
            // whatever thread raised ViewChanged.
            this.dispatcher.BeginInvoke(new Action(() =>
            {
                this.CurrentViews.Clear();
                this.CurrentViews.Add(newView);
            }));
        }
    }
}

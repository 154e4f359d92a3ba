/*
 * Event data carrying one view, fixed at construction and read-only afterwards; a null view is
 * passed through unchecked.
 */
using System;
using SignalIslandUi.Interfaces;

namespace SignalIslandUi.Managers
{
    public class ViewManagerEventArgs : EventArgs
    {
        private readonly IView view;

        public IView View
        {
            get
            {
                return view;
            }
        }

        public ViewManagerEventArgs(IView view)
        {
            this.view = view;
        }

    }
}

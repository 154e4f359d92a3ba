/*
 * Signature for view switches, passing the view left and the view entered.
 */
using SignalIslandUi.Interfaces;

namespace SignalIslandUi.Managers
{
    public delegate void ViewChangedDelegate(IView oldView, IView newView);
}

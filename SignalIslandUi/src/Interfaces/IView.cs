/*
 * A switchable view with a name, an availability flag and activate and deactivate hooks.
 */
using System;

namespace SignalIslandUi.Interfaces
{
    public interface IView
    {
        string Name { get; }

        Boolean IsViewAvailable { get; }

        void Activate();

        void Deactivate();
    }
}

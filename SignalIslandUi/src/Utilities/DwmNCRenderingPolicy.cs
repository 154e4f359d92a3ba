/*
 * Values for the Desktop Window Manager non-client rendering policy, numbered 0 to 3.
 */
using System;

namespace SignalIslandUi.Utilities
{
    [Flags]
    public enum DwmNCRenderingPolicy
    {
        UseWindowStyle,
        Disabled,
        Enabled,
        Last
    }
}

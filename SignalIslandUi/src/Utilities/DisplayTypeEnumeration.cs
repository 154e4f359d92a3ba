/*
 * Unit for showing frequencies, megahertz by default since MHz is zero.
 */
namespace SignalIslandUi.Utilities
{
    public enum DisplayTypeEnumeration
    {
        MHz = 0,

        GHz
    }
}

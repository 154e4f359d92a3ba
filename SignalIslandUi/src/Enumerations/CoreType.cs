/*
 * Distinguishes the CPU core from the graphics core; CPU is zero, the default.
 */
namespace SignalIslandUi.Enumerations
{
    public enum CoreType
    {
        CPU = 0,

        Graphics,
    }
}

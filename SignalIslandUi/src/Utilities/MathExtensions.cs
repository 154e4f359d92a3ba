/*
 * Clamps a value into [min, max]; if min exceeds max, the result is min because that check runs
 * last.
 */
namespace SignalIslandUi.Utilities
{
    public static class MathExtensions
    {
        public static double Bound(double min, double max, double value)
        {
            if (value > max) { value = max; }

            if (value < min) { value = min; }

            return value;
        }
    }
}

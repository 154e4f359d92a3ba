/*
 * Converts frequency values for display. Converting to GHz divides by 1000 (3200 becomes 3.2),
 * converting to MHz multiplies by 1000 (3.2 becomes 3200), and any other unit throws
 * UnsupportedFormatException.
 */
using SignalIslandUi.Exceptions;

namespace SignalIslandUi.Utilities
{
    internal static class ConversionHelper
    {
        public static double ChangeUnits(double mhz)
        {
            return ChangeUnits(mhz, DisplayTypeEnumeration.GHz);
        }

        /// <summary>
        /// The long argument converts implicitly to double and uses the same GHz conversion as the
        /// double overload.
        /// </summary>
        public static double ChangeUnits(long mhz)
        {
            return ChangeUnits(mhz, DisplayTypeEnumeration.GHz);
        }

        public static double ChangeUnits(double frequency, DisplayTypeEnumeration unitType)
        {
            double speed = frequency;
            switch (unitType)
            {
                case DisplayTypeEnumeration.GHz:
                    {
                        speed = speed / 1000.0;
                        break;
                    }
                case DisplayTypeEnumeration.MHz:
                    {
                        speed *= 1000;
                        break;
                    }
                default:
                    {
                        throw new UnsupportedFormatException();
                    }
            }

            return speed;
        }
    }
}

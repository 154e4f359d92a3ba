using System;
using System.Globalization;
using System.Windows.Data;

namespace SignalIslandUi.Utilities
{
    /// <summary>
    /// True when the value equals the ConverterParameter; true converts back to the parameter.
    /// </summary>
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true.Equals(value) ? parameter : Binding.DoNothing;
        }
    }
}

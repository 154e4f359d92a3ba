using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace SignalIslandUi.Utilities
{
    /// <summary>
    /// Path data of the CPU badge ("badgeArt"); App.xaml gives it a blank placeholder
    /// figure, as the badge art is missing.
    /// </summary>
    public class BadgeArt
    {
        public string PathData { get; set; }
    }

    /// <summary>
    /// Turns path data into the Geometry of a Path ("pathGeometryConverter").
    /// </summary>
    public class PathGeometryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : Geometry.Parse((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

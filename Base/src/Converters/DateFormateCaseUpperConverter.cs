using System;
using System.Globalization;
using Xamarin.Forms;

namespace Base.Converters
{
    /// <summary>
    /// Formats a DateTime with the parameter as its format, in upper case. One way only.
    /// </summary>
    public class DateFormateCaseUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DateTime)value).ToString(parameter as string, culture).ToUpper(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

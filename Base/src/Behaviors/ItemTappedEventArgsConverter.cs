/*
 * Turns an ItemTappedEventArgs into the item that was tapped, so a binding receives the item
 * itself instead of the event args; conversion only goes one way.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Base.Behaviors
{
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var e = value as ItemTappedEventArgs;
            // A null value or any other type throws instead of returning null.
            if (e == null)
            {
                throw new ArgumentException("Expected TappedEventArgs as value", "value");
            }

            return e.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is never supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}

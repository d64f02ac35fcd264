/*
 * Turns a RepetirEnum value into the matching label from TradutorModel.Current so a binding can
 * show the repeat option as text; it works in one direction only, and converting back throws.
 */
using Aplicativo.Models.Enums;
using Aplicativo.Tradutor;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Aplicativo.Converters
{
    public class RepetirConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast expects value to be a boxed RepetirEnum; Vazio and any number outside the
            // five named cases fall through to default and show an empty string.
            switch ((RepetirEnum)value)
            {
                case RepetirEnum.EventoU:
                    return TradutorModel.Current.EventoU;
                case RepetirEnum.RepetirA:
                    return TradutorModel.Current.RepetirA;
                case RepetirEnum.RepetirD:
                    return TradutorModel.Current.RepetirD;
                case RepetirEnum.RepetirM:
                    return TradutorModel.Current.RepetirM;
                case RepetirEnum.RepetirS:
                    return TradutorModel.Current.RepetirS;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back from the view is not supported, so this converter fits only one-way
            // bindings.
            throw new NotSupportedException();
        }
    }
}

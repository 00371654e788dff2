/*
 * Negates a boolean binding value, but only for boolean targets; any other target type throws
 * InvalidOperationException, and converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.Converter
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            // A null or non-boolean value throws here, from the unboxing cast.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

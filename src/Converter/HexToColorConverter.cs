/*
 * Turns a hex color string from a binding into a Xamarin.Forms Color, and falls back to a fixed
 * default color for empty, non-string or unparsable input; converting back always yields null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.Converter
{
    public class HexToColorConverter : IValueConverter
    {
        private static readonly Color defaultColor = Color.FromHex("#3498db");

        public static void Init()
        {
            var i = DateTime.UtcNow;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null here, so it also gets the default color.
            var colorStr = value as string;

            try
            {
                return string.IsNullOrEmpty(colorStr) ? defaultColor : Color.FromHex(colorStr);
            }
            catch
            {
                // Any exception from parsing the text is swallowed, so a bad color string never
                // breaks the binding.
                return defaultColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}

/*
 * Turns a bool into a colour for the view: true gives orange, while false or any non-bool value
 * gives black.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AtomicMapper
{
    public class SelectedToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                if ((bool)value)
                    return Color.Orange;

                return Color.Black;
            }

            return Color.Black;
        }

        /// <summary>
        /// The binding is one-way only, so converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

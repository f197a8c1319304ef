using System;
using System.Globalization;
using System.Windows.Data;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class converting a DME source to text for display in a button.
    /// </summary>
    public class DmeSourceConverter : IValueConverter
    {
        /// <summary>
        /// Converts a DME source to a string containing the correct
        /// text for display in a button.
        /// </summary>
        /// <param name="value">
        /// The DME source, bound to a UI element.
        /// </param>
        /// <param name="targetType">
        /// The target type. This is not used in this implementation.
        /// </param>
        /// <param name="parameter">
        /// The parameter used for this value converter. This is not used in this
        /// implementation.
        /// </param>
        /// <param name="culture">
        /// The culture used for cultural conversions. This is not used in this implementation.
        /// </param>
        /// <returns>
        /// The string naming the DME source.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is inserted as text, so 2 shows as "NAV 2" and null shows as "NAV " with
            // nothing after it.
            return $"NAV {value}";
        }

        /// <summary>
        /// This conversion is not supported because DME sources are never the output of a UI element. This
        /// method always throws a NotImplementedException.
        /// </summary>
        /// <param name="value">
        /// The value to convert back. It is not used in this implementation.
        /// </param>
        /// <param name="targetType">
        /// The target type for the conversion. It is not used in this implementation.
        /// </param>
        /// <param name="parameter">
        /// An optional parameter for this converter. It is not used in this implementation.
        /// </param>
        /// <param name="culture">
        /// The culture to use. It is not used in this implementation.
        /// </param>
        /// <returns>
        /// The original value. this method always throws a NotImplementedException.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

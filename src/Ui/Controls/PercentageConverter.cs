using System;
using System.Globalization;
using System.Windows.Data;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class converting a percentage to text for display in a button.
    /// </summary>
    public class PercentageConverter : IValueConverter
    {
        /// <summary>
        /// Converts a percentage value to a string containing the percentage
        /// without decimals.
        /// </summary>
        /// <param name="value">
        /// The percentage value, bound to a UI element.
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
        /// The string containing the percentage value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This uses the current culture and rounds to whole numbers, so 42.6 shows as "43%". A
            // null value formats as empty, giving just "%".
            return string.Format("{0:0}%", value);
        }

        /// <summary>
        /// This conversion is not supported because percentages are never the output of a UI element. This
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

using System;
using System.Globalization;
using System.Windows.Data;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class converting a VHF frequency to text for display in a button.
    /// </summary>
    public class VhfFrequencyConverter : IValueConverter
    {
        /// <summary>
        /// Converts a frequency in kHz, as the simulator sends it, to MHz with three decimals, so
        /// 122800 shows as "122.800".
        /// </summary>
        /// <param name="value">
        /// The frequency in kHz, bound to a UI element.
        /// </param>
        /// <param name="targetType">
        /// The target type. This is not used in this implementation.
        /// </param>
        /// <param name="parameter">
        /// The parameter used for this value converter. This is not used in this
        /// implementation.
        /// </param>
        /// <param name="culture">
        /// The culture used for cultural conversions. This is not used in this implementation:
        /// the decimal point is always a point, as it is typed on the scratchpad.
        /// </param>
        /// <returns>
        /// The string containing the frequency in MHz.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value / 1000.0).ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This conversion is not supported because frequencies are never the output of a UI element. This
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

using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class that converts the value of the IsConnected property to a brush or a status text.
    /// </summary>
    public class IsConnectedConverter : IValueConverter
    {
        /// <summary>
        /// Returns a status text if the target type is a string, or a brush otherwise. This
        /// corresponds to the binding to a property in the connection status bar.
        /// </summary>
        /// <param name="value">
        /// The IsConnected property that is bound to the Connect status bar component.
        /// </param>
        /// <param name="targetType">
        /// The target type for the conversion.
        /// </param>
        /// <param name="parameter">
        /// An optional parameter for this converter. It is not used in this implementation.
        /// </param>
        /// <param name="culture">
        /// The culture to use. It is not used in this implementation.
        /// </param>
        /// <returns>
        /// The status text or the brush.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-bool value throws here instead of
            // falling back to a default.
            bool isConnected = (bool)value;

            // One converter serves both bindings on the status bar. A string target gets the
            // status text; any other target type gets a brush.
            if (targetType == typeof(string))
            {
                if (!isConnected)
                {
                    return "Not connected to simulator";
                }

                return "Connected to simulator";
            }

            // Brushes.IndianRed and Brushes.Green are shared, frozen brushes.
            if (!isConnected)
            {
                return Brushes.IndianRed;
            }

            return Brushes.Green;
        }

        /// <summary>
        /// This conversion is not supported because the connection status is never the output of a UI
        /// element. This method always throws a NotImplementedException.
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
            throw new System.NotImplementedException();
        }
    }
}

/*
 * Maps a boolean binding value to one of two brushes fixed at construction, so a WPF binding can
 * colour an element by a flag. Conversion is one-way only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    public class BoolToBrushConverter : IValueConverter
    {
        public BoolToBrushConverter(
            Brush trueBrush,
            Brush falseBrush)
        {
            mTrueBrush  = trueBrush;
            mFalseBrush = falseBrush;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; true yields the first brush given to the
            // constructor.
            return (bool)value ? mTrueBrush : mFalseBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting a brush back to a bool is not supported and throws.
            throw new NotSupportedException();
        }

        private readonly Brush mTrueBrush;
        private readonly Brush mFalseBrush;
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using BelnoBex.FlightSimulation.FsKeypad.Layouts;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class defining a single button.
    /// </summary>
    /// <remarks>
    /// Colors are hard-coded.
    /// </remarks>
    public class KeypadButton : Border
    {
        /// <summary>
        /// Gets or sets the button identifier.
        /// </summary>
        public ButtonIds ButtonId { get; set; }

        // Rounded button corners
        private static readonly CornerRadius cornerRadius = new(6.0f);

        // Border brush for a button
        private static readonly SolidColorBrush borderBrush = new(Color.FromRgb(16, 16, 25));

        // Border brush when button is being dragged
        private static readonly SolidColorBrush draggingBrush = new(Color.FromRgb(66, 66, 98));

        // Thin button borders
        private static readonly Thickness borderThickness = new(2.0f);

        // Thin button margins (buttons not actually
        // touching)
        private static readonly Thickness buttonMargin = new(6.0f);

        // Little space between lines
        private static readonly Thickness lineMargin = new(2.0f);

        // Little space inside a button
        private static readonly Thickness buttonPadding = new(2.0f);

        // Little margins for LED buttons
        private static readonly Thickness ledMargin = new(5.0f);

        // Little margins for scratchpad characters
        private static readonly Thickness scratchpadCharacterMargin = new(5.0f);

        // Colors of text
        private static readonly SolidColorBrush valueBrush = new(Color.FromRgb(38, 117, 240));
        /// <summary>
        /// Every brush and thickness here is a single static instance shared by all buttons, so
        /// changing one changes every button.
        /// </summary>
        private static readonly SolidColorBrush scratchpadBrush = new(Color.FromRgb(194, 53, 215));

        // Colors of LEDs
        private static readonly SolidColorBrush ledOffBrush = new(Color.FromRgb(4, 25, 19));
        /// <summary>
        /// Static initializers run in textual order, so both LED brushes must stay declared above
        /// the converter that receives them. If they moved below it, the converter would get null
        /// brushes.
        /// </summary>
        private static readonly SolidColorBrush ledOnBrush = new(Color.FromRgb(33, 205, 147));

        // LED color converter
        private static readonly BoolToBrushConverter ledBrushConverter = new(ledOnBrush, ledOffBrush);

        // Converters
        private static readonly VhfFrequencyConverter vhfFrequencyConverter = new();
        /// <summary>
        /// Each converter is one shared instance. Because they keep no per-binding state, all bound
        /// lines can use the same object.
        /// </summary>
        private static readonly DmeSourceConverter dmeSourceConverter = new();
        /// <summary>
        /// ButtonFactory reads this through the PercentageConverter property for flaps, cowl flaps
        /// and spoilers.
        /// </summary>
        private static readonly PercentageConverter percentageConverter = new();

        /// <summary>
        /// Gets the corner radius for a button.
        /// </summary>
        public static CornerRadius DefaultCornerRadius => cornerRadius;

        /// <summary>
        /// Gets the border brush for a button.
        /// </summary>
        public static Brush DefaultBorderBrush => borderBrush;

        /// <summary>
        /// Gets the border brush when a button is being dragged.
        /// </summary>
        public static Brush DraggingBrush => draggingBrush;

        /// <summary>
        /// Gets the border thickness for a button.
        /// </summary>
        public static Thickness DefaultBorderThickness => borderThickness;

        /// <summary>
        /// Gets the margin for a button.
        /// </summary>
        public static Thickness ButtonMargin => buttonMargin;

        /// <summary>
        /// Gets the margin for a line of text.
        /// </summary>
        public static Thickness LineMargin => lineMargin;

        /// <summary>
        /// Gets the padding for a button.
        /// </summary>
        public static Thickness ButtonPadding => buttonPadding;

        /// <summary>
        /// Gets the margin for a LED button.
        /// </summary>
        public static Thickness LedMargin => ledMargin;

        /// <summary>
        /// Gets the margin for a scratchpad character button.
        /// </summary>
        public static Thickness ScratchpadCharacterMargin => scratchpadCharacterMargin;

        /// <summary>
        /// Gets the brush for a value.
        /// </summary>
        public static Brush ValueBrush => valueBrush;

        /// <summary>
        /// Gets the brush for displaying the scratchpad value
        /// in a keypad button.
        /// </summary>
        public static Brush ScratchpadBrush => scratchpadBrush;

        /// <summary>
        /// Gets the converter for Boolean to brush conversion
        /// with the LED on colors.
        /// </summary>
        public static BoolToBrushConverter LedBrushConverter => ledBrushConverter;

        /// <summary>
        /// Gets the brush for a LED when it is off.
        /// </summary>
        public static Brush LedOffBrush => ledOffBrush;

        /// <summary>
        /// Gets the brush for a LED when it is on.
        /// </summary>
        public static Brush LedOnBrush => ledOnBrush;

        /// <summary>
        /// Gets a converter that converts a VHF frequency into a display
        /// string.
        /// </summary>
        public static VhfFrequencyConverter VhfFrequencyConverter => vhfFrequencyConverter;

        /// <summary>
        /// Gets a converter that converts a DME source selection
        /// into a display string.
        /// </summary>
        public static DmeSourceConverter DmeSourceConverter => dmeSourceConverter;

        /// <summary>
        /// Gets a converter that converts a percentage into a display
        /// string.
        /// </summary>
        public static PercentageConverter PercentageConverter => percentageConverter;
    }
}

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Defines the set of value formats that can be applied to the display contents of a <see cref="KeypadButton"/> control.
    /// </summary>
    public enum ValueFormat
    {
        /// <summary>
        /// No formatting.
        /// </summary>
        None,

        /// <summary>
        /// Very High Frequency (VHF) comm frequency e.g. "123.45" MHz.
        /// </summary>
        VhfFrequency,

        /// <summary>
        /// Altimeter setting in inches of mercury e.g. "29.12" InHg.
        /// </summary>
        AltimeterSettingInHg,

        /// <summary>
        /// Altimeter setting in millibars e.g "1014" MB.
        /// </summary>
        AltimeterSettingMb,

        /// <summary>
        /// Heading e.g. "045" degrees.
        /// </summary>
        Heading,

        /// <summary>
        /// Vertical speed e.g. "1200" fpm or "-500" fpm.
        /// </summary>
        VerticalSpeed,

        /// <summary>
        /// Airspeed in knots e.g. "100" knots.
        /// </summary>
        Airspeed,

        /// <summary>
        /// Mach number e.g. "80" %.
        /// </summary>
        MachNumber,

        /// <summary>
        /// Altitude in feet e.g. "12300" feet
        /// </summary>
        Altitude,

        /// <summary>
        /// Mode S or A transponder code for multiple possible transponders e.g. "1234", "2345".
        /// </summary>
        TransponderCode,

        /// <summary>
        /// DME source selection e.g. 0, 1, 2, 3.
        /// </summary>
        DmeSelection,

        /// <summary>
        /// Percentage e.g. "91.35" %.
        /// </summary>
        Percentage
    }
}

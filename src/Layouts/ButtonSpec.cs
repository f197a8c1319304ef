/*
 * Places one button at a column and row of a Layout's grid.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelnoBex.FlightSimulation.FsKeypad.Layouts;

public class ButtonSpec
{
    /// <summary>
    /// StringEnumConverter reads and writes the ID by member name in JSON, so renaming a ButtonIds
    /// member breaks layouts saved earlier.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public ButtonIds ButtonId { get; set; }

    public int Column { get; set; }

    public int Row { get; set; }
}

using System.Collections.Generic;
using System.Windows;
using Newtonsoft.Json;

namespace BelnoBex.FlightSimulation.FsKeypad.Layouts;

/// <summary>
/// A layout for arranging buttons on a window.
/// </summary>
public class Layout
{

    /// <summary>
    /// The name used to identify the layout.
    /// </summary>
    public string Name { get; set; } = "";

    /// <summary>
    /// The initial placement of the window
    /// </summary>
    public Rect Bounds { get; set; } = new Rect(x: 0, y: 0, width: 1024, height: 768);

    /// <summary>
    /// Indicates whether the window is initially maximized.
    /// </summary>
    public bool Maximized { get; set; }

    /// <summary>
    /// The number of columns used to position the buttons.
    /// </summary>
    public int ColumnCount { get; set; } = 10;

    /// <summary>
    /// The number of rows used to position the buttons.
    /// </summary>
    public int RowCount { get; set; } = 9;

    /// <summary>
    /// The buttons to display
    /// </summary>
    public List<ButtonSpec> Buttons { get; set; } = new List<ButtonSpec>();

    /// <summary>
    /// Used to name the window
    /// </summary>
    public override string ToString()
    {
        // Returns an empty string for an unnamed layout, because Name defaults to an empty string.
        return Name;
    }

    /// <summary>
    /// Left out of the JSON, so it is set after loading to record which file the layout came from.
    /// </summary>
    [JsonIgnore]
    public string Path { get; set; } = "";
}

/*
 * Reports whether every button in an array is a placeholder; an empty array yields true, since All
 * holds when there are no elements.
 */
using System.Linq;

using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Controls;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    public static class KeypadButtonArrayExtensions
    {
        public static bool AreAllPlaceholders(this KeypadButton[] buttons)
        {
            return buttons.All(b => b.ButtonId == ButtonIds.Placeholder);
        }
    }
}

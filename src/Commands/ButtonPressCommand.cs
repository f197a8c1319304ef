/*
 * Carries which keypad button was pressed, as an immutable value set once at construction.
 */
namespace BelnoBex.FlightSimulation.FsKeypad.Commands
{
    using BelnoBex.FlightSimulation.FsKeypad.Layouts;

    public class ButtonPressCommand
    {
        public ButtonPressCommand(ButtonIds buttonId)
        {
            this.ButtonId = buttonId;
        }

        public ButtonIds ButtonId { get; }
    }
}

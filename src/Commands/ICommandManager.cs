/*
 * Declares the one method that receives each button-press command for processing.
 */
namespace BelnoBex.FlightSimulation.FsKeypad.Commands;

public interface ICommandManager
{
    void Process(ButtonPressCommand command);
}

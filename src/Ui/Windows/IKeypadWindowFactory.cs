using Ninject;
using Ninject.Extensions.Factory;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Controls;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    /// <summary>
    /// Defines methods for a factory that creates instances of <see cref="KeypadWindow"/>.
    /// </summary>
    /// <remarks>Ninject creates the implementation of this interface through the use of the factory extensions.</remarks>
    public interface IKeypadWindowFactory
    {
        /// <summary>
        /// Create an instance of <see cref="KeypadWindow"/>.
        /// </summary>
        KeypadWindow CreateKeypadWindow(Layout layout, bool enterEditMode);
    }
}

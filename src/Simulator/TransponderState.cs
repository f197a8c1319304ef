namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

/// <summary>
/// Values of the simulator's TRANSPONDER STATE variable.
/// </summary>
public enum TransponderState
{
    Stby = 1,
    Test,
    On,
    ModeAlt,
    /// <summary>
    /// Switches between ground and altitude reporting by itself.
    /// </summary>
    ModeAutomatic,
    Ident
}

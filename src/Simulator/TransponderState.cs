namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

/// <summary>
/// Values of the simulator's TRANSPONDER STATE variable, numbered as the simulator numbers them.
/// </summary>
public enum TransponderState
{
    /// <summary>
    /// The simulator's Off (0).
    /// </summary>
    Stby,
    /// <summary>
    /// The simulator's Standby (1).
    /// </summary>
    Test,
    /// <summary>
    /// The simulator's Test (2).
    /// </summary>
    On,
    /// <summary>
    /// The simulator's On (3): replying without altitude.
    /// </summary>
    ModeAlt,
    /// <summary>
    /// The simulator's Alt (4): replying with altitude (Mode C).
    /// </summary>
    ModeAutomatic,
    /// <summary>
    /// The simulator's Ground (5).
    /// </summary>
    Ident
}

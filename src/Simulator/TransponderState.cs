namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

/// <summary>
/// Values of the simulator's TRANSPONDER STATE variable, named and numbered as the simulator names
/// and numbers them.
/// </summary>
public enum TransponderState
{
    Off,
    Standby,
    Test,
    /// <summary>
    /// Replying without altitude.
    /// </summary>
    On,
    /// <summary>
    /// Replying with altitude (Mode C).
    /// </summary>
    Alt,
    Ground
}

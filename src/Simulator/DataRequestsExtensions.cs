namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

/// <summary>
/// Tells which data requests depend on the simulator type.
/// </summary>
public static class DataRequestsExtensions
{
    public static bool IsSimSpecific(this DataRequests request)
    {
        // These wait until the simulator type is known: Msfs reads the transponder state variable,
        // the others the SquawkBox client data area.
        return request switch
        {
            DataRequests.TransponderState => true,
            DataRequests.SquawkBoxTransponderMode => true,
            _ => false
        };
    }
}

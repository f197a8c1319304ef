namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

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

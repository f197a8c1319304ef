// Part of the SimConnect stand-in (see SimConnect.cs): the messages that the simulator would send.
namespace Microsoft.FlightSimulator.SimConnect;

/// <summary>
/// A message received from the simulator.
/// </summary>
public class SIMCONNECT_RECV
{
}

/// <summary>
/// Sent once a connection is open; names the simulator and its version.
/// </summary>
public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
{
    public string szApplicationName;
    public uint dwApplicationVersionMajor;
    public uint dwApplicationVersionMinor;
    public uint dwApplicationBuildMajor;
    public uint dwApplicationBuildMinor;
}

/// <summary>
/// Reports that an earlier call failed.
/// </summary>
public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV
{
    public uint dwException;
}

/// <summary>
/// A subscribed event with its data.
/// </summary>
public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV
{
    public uint uEventID;
    public uint dwData;
}

/// <summary>
/// Values for a request on a simulation object, one element per registered structure.
/// </summary>
public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public object[] dwData;
}

/// <summary>
/// Values for a request on a client data area.
/// </summary>
public class SIMCONNECT_RECV_CLIENT_DATA : SIMCONNECT_RECV_SIMOBJECT_DATA
{
}

// Part of the SimConnect stand-in (see SimConnect.cs): the options that the adapter passes.
namespace Microsoft.FlightSimulator.SimConnect;

/// <summary>
/// How a simulation variable is sent.
/// </summary>
public enum SIMCONNECT_DATATYPE
{
    INT32,
    FLOAT64
}

/// <summary>
/// Why a call failed.
/// </summary>
public enum SIMCONNECT_EXCEPTION
{
    ERROR,
    UNRECOGNIZED_ID,
    NAME_UNRECOGNIZED,
    OUT_OF_BOUNDS,
    ILLEGAL_OPERATION
}

/// <summary>
/// How often simulation object data is sent.
/// </summary>
public enum SIMCONNECT_PERIOD
{
    SIM_FRAME
}

/// <summary>
/// Options for a simulation object data request.
/// </summary>
public enum SIMCONNECT_DATA_REQUEST_FLAG
{
    CHANGED
}

/// <summary>
/// How often client data is sent.
/// </summary>
public enum SIMCONNECT_CLIENT_DATA_PERIOD
{
    ON_SET
}

/// <summary>
/// Options for a client data request.
/// </summary>
public enum SIMCONNECT_CLIENT_DATA_REQUEST_FLAG
{
    CHANGED
}

/// <summary>
/// Options for a client data write.
/// </summary>
public enum SIMCONNECT_CLIENT_DATA_SET_FLAG
{
    DEFAULT
}

/// <summary>
/// Options for a transmitted client event.
/// </summary>
public enum SIMCONNECT_EVENT_FLAG
{
    GROUPID_IS_PRIORITY
}

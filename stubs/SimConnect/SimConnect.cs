// Stand-in for the simulator's SimConnect client library, which no package registry serves. It
// opens without a simulator and writes each call that would reach one to the program's log; no
// simulator answers, so none of its OnRecv events is raised.
using System;
using System.Threading;
using Serilog;

namespace Microsoft.FlightSimulator.SimConnect;

/// <summary>
/// A client connection to the simulator, holding only the calls that the simulator adapter makes.
/// </summary>
public class SimConnect : IDisposable
{
    public const uint SIMCONNECT_UNUSED = uint.MaxValue;
    public const uint SIMCONNECT_OBJECT_ID_USER = 0;

    /// <summary>
    /// Here the constructor always succeeds, while the real library's constructor throws a
    /// COMException when no simulator is running.
    /// </summary>
    public SimConnect(string name, nint windowHandle, uint userEventWin32, WaitHandle eventHandle, uint configIndex)
    {
        Log.Information("SimConnect stand-in opened for {Name}", name);
    }

    public event Action<SimConnect, SIMCONNECT_RECV_OPEN> OnRecvOpen;
    public event Action<SimConnect, SIMCONNECT_RECV> OnRecvQuit;
    public event Action<SimConnect, SIMCONNECT_RECV_EXCEPTION> OnRecvException;
    public event Action<SimConnect, SIMCONNECT_RECV_EVENT> OnRecvEvent;
    public event Action<SimConnect, SIMCONNECT_RECV_SIMOBJECT_DATA> OnRecvSimobjectData;
    public event Action<SimConnect, SIMCONNECT_RECV_CLIENT_DATA> OnRecvClientData;

    /// <summary>
    /// Empty in this stub, whereas the real library's ReceiveMessage hands each waiting message to
    /// the matching OnRecv event.
    /// </summary>
    public void ReceiveMessage()
    {
    }

    public void Dispose()
    {
        Log.Information("SimConnect stand-in closed");
    }

    public void SubscribeToSystemEvent(Enum eventId, string systemEventName)
    {
    }

    public void MapClientEventToSimEvent(Enum eventId, string eventName)
    {
    }

    public void AddToDataDefinition(Enum defineId, string datumName, string unitsName, SIMCONNECT_DATATYPE datumType, float epsilon, uint datumId)
    {
    }

    public void RegisterDataDefineStruct<T>(Enum defineId)
    {
    }

    public void MapClientDataNameToID(string clientDataName, Enum clientDataId)
    {
    }

    public void AddToClientDataDefinition(Enum defineId, uint offset, uint sizeOrType, float epsilon, uint datumId)
    {
    }

    public void RequestDataOnSimObject(Enum requestId, Enum defineId, uint objectId, SIMCONNECT_PERIOD period,
        SIMCONNECT_DATA_REQUEST_FLAG flags, uint origin, uint interval, uint limit)
    {
    }

    public void RequestClientData(Enum clientDataId, Enum requestId, Enum defineId, SIMCONNECT_CLIENT_DATA_PERIOD period,
        SIMCONNECT_CLIENT_DATA_REQUEST_FLAG flags, uint origin, uint interval, uint limit)
    {
    }

    public void TransmitClientEvent(uint objectId, Enum eventId, uint data, Enum groupId, SIMCONNECT_EVENT_FLAG flags)
    {
        Log.Information("SimConnect TransmitClientEvent {Event} {Data}", eventId, data);
    }

    public void SetDataOnSimObject(Enum defineId, uint objectId, uint flags, object data)
    {
        Log.Information("SimConnect SetDataOnSimObject {Definition} {Data}", defineId, data);
    }

    public void SetClientData(Enum clientDataId, Enum defineId, SIMCONNECT_CLIENT_DATA_SET_FLAG flags, uint reserved, object data)
    {
        Log.Information("SimConnect SetClientData {Area} {Definition} {Data}", clientDataId, defineId, data);
    }
}

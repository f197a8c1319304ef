/*
 * Connects the keypad to a flight simulator through SimConnect, keeps a shared SimulatorState in
 * step with the simulator's variables, and turns keypad actions into simulator events or data
 * writes. Initialize hooks the given window so that SimConnect notifications, posted as a custom
 * window message, are pumped through HandleSimConnectEvents on the UI thread. A timer retries
 * Connect every five seconds while disconnected. Connect subscribes to events, maps client events
 * and registers data definitions before any data is requested. Once the open message reports which
 * simulator answered, the transponder is read and written either through a simulator variable or
 * through the SquawkBox client data area. The connection state, the SimConnect instance and two
 * one-shot error suppression flags are shared between the action methods, the receive handlers and
 * the reconnect logic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.FlightSimulator.SimConnect;
using Serilog;

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator
{
    /// <summary>
    /// Implements ISimAdapter over a single SimConnect connection that is created, torn down and
    /// recreated as the simulator starts and stops.
    /// </summary>
    public class SimConnectSimAdapter : ISimAdapter
    {
        /// <summary>
        /// Window message id given to the SimConnect constructor; HandleSimConnectEvents compares
        /// every incoming message against it to decide when to pump SimConnect. The value is
        /// WM_USER (0x0400) plus 2.
        /// </summary>
        private const int WM_USER_SIMCONNECT = 0x0402;
        /// <summary>
        /// Reconnect period in milliseconds, used as the timer interval.
        /// </summary>
        private const int RECONNECT_INTERVAL = 5000;

        /// <summary>
        /// Connect only proceeds from Disconnected, and Connecting blocks a timer tick that lands
        /// while an attempt is still running on a background thread.
        /// </summary>
        private enum ConnectionState
        {
            Disconnected,
            Connecting,
            Connected
        }

        /// <summary>
        /// Native handle of the hooked window; SimConnect posts its notification messages to it.
        /// </summary>
        private nint mHandle;
        private HwndSource mHandleSource;
        private SimConnect mSimConnect;
        /// <summary>
        /// Written by Connect on a pool thread and by the quit handler on the UI thread;
        /// IsConnected reads it.
        /// </summary>
        private ConnectionState mConnectionState;
        /// <summary>
        /// The timer keeps ticking after a connection is made, but Connect returns at once unless
        /// the state is Disconnected, so ticks only do work while disconnected.
        /// </summary>
        private readonly DispatcherTimer mReconnectTimer = new()
        {
            Interval = TimeSpan.FromMilliseconds(RECONNECT_INTERVAL)
        };
        /// <summary>
        /// Shared model that receive handlers write into and that the transponder toggles read to
        /// decide the new state.
        /// </summary>
        private readonly SimulatorState mSimulatorState;

        /// <summary>
        /// True from the moment the SimConnect constructor succeeds, even while the setup calls in
        /// Connect are still running.
        /// </summary>
        public bool IsConnected
        {
            get { return mConnectionState == ConnectionState.Connected; }
        }

        public SimConnectSimAdapter(SimulatorState simulatorState)
        {
            mSimulatorState = simulatorState;
            // Each tick runs Connect; the timer itself is not started until Initialize.
            mReconnectTimer.Tick += async (s, e) => await Connect();
        }

        ~SimConnectSimAdapter()
        {
            // Cleanup so HandleSimConnectEvents doesn't get called once the window handle is null.
            if (mHandleSource != null)
                mHandleSource.RemoveHook(HandleSimConnectEvents);
        }

        /// <summary>
        /// The window's handle must already exist, because both the message hook and the SimConnect
        /// constructor use it; call this once per adapter.
        /// </summary>
        public async Task Initialize(Window window)
        {
            // Initialize SimConnect.
            mHandle = new WindowInteropHelper(window).Handle;
            mHandleSource = HwndSource.FromHwnd(mHandle);
            // Without this hook, SimConnect messages would never be pumped and none of the OnRecv
            // handlers would run.
            mHandleSource.AddHook(HandleSimConnectEvents);


            // Attempt a connection every few seconds until it's established.
            mReconnectTimer.Start();
            // Makes the first attempt immediately instead of waiting for the first timer tick.
            await Connect();
        }

        /// <summary>
        /// One connection attempt: builds the SimConnect object on a pool thread, then runs every
        /// setup step, undoing all of it if any step throws.
        /// </summary>
        private async Task Connect()
        {
            if (mConnectionState != ConnectionState.Disconnected)
                return;

            Log.Debug("Attempting simulator connection");

            // Set before the background work starts, so a tick that arrives while Task.Run is
            // pending stops at the guard above.
            mConnectionState = ConnectionState.Connecting;
            // Runs off the UI thread because constructing SimConnect fails with an exception when
            // no simulator is running.
            await Task.Run(() => {
                try
                {
                    // Passes the window handle and message id so that later notifications come
                    // back through the UI thread's message loop rather than through this pool
                    // thread.
                    mSimConnect = new SimConnect("FS-Keypad", mHandle, WM_USER_SIMCONNECT, null, 0);
                    // The state is set to Connected before the setup calls below. If any of them
                    // throws, the catch releases the connection and puts it back to Disconnected,
                    // so the next timer tick tries again from scratch.
                    mConnectionState = ConnectionState.Connected;
                    mSimulatorState.IsConnected = true;
                    // Order matters: handlers are attached before anything can be received, and
                    // data definitions exist before StartDataRequests and the open handler refer
                    // to them.
                    SubscribeToEvents();
                    MapClientEvents();
                    CreateDataDefinitions();
                    ConfigureSquawkBoxClientDataAccess();
                    StartDataRequests();
                }
                catch
                {
                    // Disposes any half-set-up connection, so the next attempt starts from a fresh
                    // SimConnect object.
                    mSimConnect?.Dispose();
                    mSimConnect = null;
                    mSimulatorState.IsConnected = false;
                    mConnectionState = ConnectionState.Disconnected;
                    Log.Debug("Simulator connection failed");
                }
            });
        }

        /// <summary>
        /// Window procedure hook: it claims only the SimConnect message and leaves every other
        /// message for WPF by keeping isHandled false.
        /// </summary>
        private nint HandleSimConnectEvents(nint hWnd, int message, nint wParam, nint lParam, ref bool isHandled)
        {
            isHandled = false;
            if (message == WM_USER_SIMCONNECT && mSimConnect != null)
            {
                try
                {
                    // Dispatches the queued SimConnect messages to the OnRecv handlers,
                    // synchronously on the UI thread.
                    mSimConnect.ReceiveMessage();
                }
                catch (FileNotFoundException)
                {
                    // Exception thrown during simulator shutdown. Ignore until SimConnect.SimConnect_Close is called.
                }
                catch (COMException)
                {
                    // Exception thrown during simulator shutdown. Ignore until SimConnect.SimConnect_Close is called.
                }
                isHandled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Attaches the receive handlers and subscribes to the simulator's Pause system event under
        /// the SYS_PAUSE id.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Subscribe to error events.
            mSimConnect.OnRecvOpen += SimConnect_OnRecvOpen;
            mSimConnect.OnRecvQuit += SimConnect_OnRecvQuit;
            mSimConnect.OnRecvException += SimConnect_OnRecvException;

            // Subscribe to simulator events.
            mSimConnect.OnRecvEvent += SimConnect_OnRecvEvent;
            mSimConnect.OnRecvSimobjectData += SimConnect_OnRecvSimobjectData;
            mSimConnect.OnRecvClientData += SimConnect_OnRecvClientData;

            // Subscribe to system events.
            mSimConnect.SubscribeToSystemEvent(Events.SYS_PAUSE, "Pause");
        }

        /// <summary>
        /// Uses each Events member name verbatim as the simulator event name, so every non-system
        /// member must be spelled exactly like the simulator event it triggers; for example,
        /// FLAPS_UP is mapped to "FLAPS_UP". Members whose name starts with SYS_ are system events
        /// and are handled by SubscribeToEvents instead.
        /// </summary>
        private void MapClientEvents()
        {
            foreach (Events evt in Enum.GetValues(typeof(Events)))
            {
                var name = evt.ToString();
                if (name.StartsWith("SYS_"))
                    continue;

                mSimConnect.MapClientEventToSimEvent(evt, name);
            }
        }

        /// <summary>
        /// Registers one single-field data definition per simulator variable, so each request later
        /// returns exactly one value in one of three struct shapes.
        /// </summary>
        private void CreateDataDefinitions()
        {
            // Each entry gives the definition id, simulator variable name, units, and the CLR type
            // that selects both the wire format and the struct that receives the value.
            var simVars = new List<SimVarSpec>
            {
                new(DataDefinitions.AltimeterSettingInHg, "KOHLSMAN SETTING HG", "inHg", typeof(double)),
                new(DataDefinitions.AltimeterSettingMb, "KOHLSMAN SETTING MB", "Millibars", typeof(double)),
                new(DataDefinitions.FlapsPosition, "FLAPS HANDLE PERCENT", "Percent", typeof(int)),
                new(DataDefinitions.CowlFlapsPosition, "RECIP ENG COWL FLAP POSITION:1", "Percent", typeof(int)),
                new(DataDefinitions.SpoilersPosition, "SPOILERS HANDLE POSITION", "Percent", typeof(int)),
                new(DataDefinitions.SpoilersArmed, "SPOILERS ARMED", "Bool", typeof(bool)),
                new(DataDefinitions.LandingLightsOn, "LIGHT LANDING", "Bool", typeof(bool)),
                new(DataDefinitions.StrobeLightsOn, "LIGHT STROBE", "Bool", typeof(bool)),
                new(DataDefinitions.PanelLightsOn, "LIGHT PANEL", "Bool", typeof(bool)),
                new(DataDefinitions.BeaconLightsOn, "LIGHT BEACON", "Bool", typeof(bool)),
                new(DataDefinitions.TaxiLightsOn, "LIGHT TAXI", "Bool", typeof(bool)),
                new(DataDefinitions.LogoLightsOn, "LIGHT LOGO", "Bool", typeof(bool)),
                new(DataDefinitions.RecognitionLightsOn, "LIGHT RECOGNITION", "Bool", typeof(bool)),
                new(DataDefinitions.WingLightsOn, "LIGHT WING", "Bool", typeof(bool)),
                new(DataDefinitions.NavLightsOn, "LIGHT NAV", "Bool", typeof(bool)),
                new(DataDefinitions.CabinLightsOn, "LIGHT CABIN", "Bool", typeof(bool)),
                new(DataDefinitions.GeneralLightsOn, "LIGHT GENERAL", "Bool", typeof(bool)),
                new(DataDefinitions.GearHandlePosition, "GEAR HANDLE POSITION", "Bool", typeof(bool)),
                new(DataDefinitions.ParkingBrakeSet, "BRAKE PARKING INDICATOR", "Bool", typeof(bool)),
                new(DataDefinitions.PitotHeatOn, "PITOT HEAT", "Bool", typeof(bool)),
                new(DataDefinitions.NoSmokingSignOn, "CABIN NO SMOKING ALERT SWITCH", "Bool", typeof(bool)),
                new(DataDefinitions.SeatbeltSignOn, "CABIN SEATBELTS ALERT SWITCH", "Bool", typeof(bool)),
                new(DataDefinitions.AutopilotOn, "AUTOPILOT MASTER", "Bool", typeof(bool)),
                new(DataDefinitions.YawDamperOn, "AUTOPILOT YAW DAMPER", "Bool", typeof(bool)),
                new(DataDefinitions.HeadingHoldOn, "AUTOPILOT HEADING LOCK", "Bool", typeof(bool)),
                new(DataDefinitions.AltitudeHoldOn, "AUTOPILOT ALTITUDE LOCK", "Bool", typeof(bool)),
                new(DataDefinitions.AirspeedHoldOn, "AUTOPILOT AIRSPEED HOLD", "Bool", typeof(bool)),
                new(DataDefinitions.AutothrottleArmed, "AUTOPILOT THROTTLE ARM", "Bool", typeof(bool)),
                new(DataDefinitions.TogaEngaged, "AUTOPILOT TAKEOFF POWER ACTIVE", "Bool", typeof(bool)),
                new(DataDefinitions.HeadingHoldSetting, "AUTOPILOT HEADING LOCK DIR", "Degrees", typeof(int)),
                new(DataDefinitions.MachHoldOn, "AUTOPILOT MACH HOLD", "Bool", typeof(bool)),
                new(DataDefinitions.VerticalSpeedHoldSetting, "AUTOPILOT VERTICAL HOLD VAR", "Feet/minute", typeof(int)),
                new(DataDefinitions.AirspeedHoldSetting, "AUTOPILOT AIRSPEED HOLD VAR", "Knots", typeof(int)),
                new(DataDefinitions.MachHoldSetting, "AUTOPILOT MACH HOLD VAR", "Number", typeof(double)),
                new(DataDefinitions.AltitudeHoldSetting, "AUTOPILOT ALTITUDE LOCK VAR", "Feet", typeof(int)),
                new(DataDefinitions.FlightDirectorOn, "AUTOPILOT FLIGHT DIRECTOR ACTIVE", "Bool", typeof(bool)),
                new(DataDefinitions.AttitudeHoldOn, "AUTOPILOT ATTITUDE HOLD", "Bool", typeof(bool)),
                new(DataDefinitions.LocalizerHoldOn, "AUTOPILOT NAV1 LOCK", "Bool", typeof(bool)),
                new(DataDefinitions.ApproachHoldOn, "AUTOPILOT APPROACH HOLD", "Bool", typeof(bool)),
                new(DataDefinitions.WingLevelerOn, "AUTOPILOT WING LEVELER", "Bool", typeof(bool)),
                new(DataDefinitions.BackcourseHoldOn, "AUTOPILOT BACKCOURSE HOLD", "Bool", typeof(bool)),
                new(DataDefinitions.Nav1HoldOn, "AUTOPILOT NAV1 LOCK", "Bool", typeof(bool)),
                new(DataDefinitions.Com1ActiveFrequency, "COM ACTIVE FREQUENCY:1", "Khz", typeof(int)),
                new(DataDefinitions.Com2ActiveFrequency, "COM ACTIVE FREQUENCY:2", "Khz", typeof(int)),
                new(DataDefinitions.Com1StandbyFrequency, "COM STANDBY FREQUENCY:1", "Khz", typeof(int)),
                new(DataDefinitions.Com2StandbyFrequency, "COM STANDBY FREQUENCY:2", "Khz", typeof(int)),
                new(DataDefinitions.Nav1ActiveFrequency, "NAV ACTIVE FREQUENCY:1", "Khz", typeof(int)),
                new(DataDefinitions.Nav2ActiveFrequency, "NAV ACTIVE FREQUENCY:2", "Khz", typeof(int)),
                new(DataDefinitions.Nav1StandbyFrequency, "NAV STANDBY FREQUENCY:1", "Khz", typeof(int)),
                new(DataDefinitions.Nav2StandbyFrequency, "NAV STANDBY FREQUENCY:2", "Khz", typeof(int)),
                new(DataDefinitions.TransponderCode, "TRANSPONDER CODE:1", "Number", typeof(int)),
                new(DataDefinitions.TransponderState, "TRANSPONDER STATE:1", "Number", typeof(int)),
                new(DataDefinitions.Nav1ObsCourse, "NAV OBS:1", "Degrees", typeof(int)),
                new(DataDefinitions.Nav2ObsCourse, "NAV OBS:2", "Degrees", typeof(int)),
                new(DataDefinitions.SelectedDme, "SELECTED DME", "Number", typeof(int)),
                new(DataDefinitions.Com1Transmit, "COM TRANSMIT:1", "Bool", typeof(bool)),
                new(DataDefinitions.Com2Transmit, "COM TRANSMIT:2", "Bool", typeof(bool)),
                new(DataDefinitions.ComReceiveAll, "COM RECIEVE ALL", "Bool", typeof(bool)),
                new(DataDefinitions.GpsDrivesNav1, "GPS DRIVES NAV1", "Bool", typeof(bool)),
            };

            // double maps to FLOAT64 with FloatingPointData; int and bool both travel as INT32 and
            // differ only in the receiving struct; an entry with any other type registers nothing.
            foreach (var simVar in simVars)
            {
                if (simVar.DataType == typeof(double))
                {
                    // Epsilon 0.0 and SIMCONNECT_UNUSED mean no change threshold and no datum id
                    // for the field.
                    mSimConnect.AddToDataDefinition(simVar.DataDefinitionId, simVar.VariableName, simVar.Units,
                        SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    mSimConnect.RegisterDataDefineStruct<FloatingPointData>(simVar.DataDefinitionId);
                }
                else if (simVar.DataType == typeof(int))
                {
                    mSimConnect.AddToDataDefinition(simVar.DataDefinitionId, simVar.VariableName, simVar.Units,
                        SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    mSimConnect.RegisterDataDefineStruct<IntegerData>(simVar.DataDefinitionId);
                }
                else if (simVar.DataType == typeof(bool))
                {
                    mSimConnect.AddToDataDefinition(simVar.DataDefinitionId, simVar.VariableName, simVar.Units,
                        SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                    mSimConnect.RegisterDataDefineStruct<BooleanData>(simVar.DataDefinitionId);
                }
            }
        }

        /// <summary>
        /// Maps the named "SquawkBox Data" client area to a local id and defines two one-byte
        /// fields in it, at byte offsets 17 and 19, for the transponder mode and ident.
        /// </summary>
        private void ConfigureSquawkBoxClientDataAccess()
        {
            mSimConnect.MapClientDataNameToID("SquawkBox Data", ClientDataAreas.SquawkBox);

            mSimConnect.AddToClientDataDefinition(DataDefinitions.SquawkBoxTransponderMode, 17U, 1U, 0, 0);
            mSimConnect.AddToClientDataDefinition(DataDefinitions.SquawkBoxTransponderIdent, 19U, 1U, 0, 0);
        }

        /// <summary>
        /// Runs once per connection when the simulator answers. The simulator type is only known
        /// from this point, so sim-specific requests start here rather than in Connect.
        /// </summary>
        private void SimConnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            var version = new Version(
                (int)data.dwApplicationVersionMajor,
                (int)data.dwApplicationVersionMinor,
                (int)data.dwApplicationBuildMajor,
                (int)data.dwApplicationBuildMinor
            );

            // The stored type decides which transponder path the toggles and
            // StartSimSpecificDataRequests take for the rest of this connection.
            mSimulatorType = SimulatorTypeExtensions.FromVersion(SimulatorType.None, version);

            StartSimSpecificDataRequests();

            Log.Information($"Connected to simulator: {data.szApplicationName} ({version})");
        }

        /// <summary>
        /// Tears the connection down when the simulator exits, leaving the adapter ready for the
        /// reconnect timer.
        /// </summary>
        private void SimConnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            mSimulatorState.IsConnected = false;
            mConnectionState = ConnectionState.Disconnected;
            // After this, TransmitClientEvent, SetSimVar and SetSquawkBoxClientDataAreaByte do
            // nothing until a new connection is made. The reconnect timer, still running, will try
            // again because the state is now Disconnected.
            mSimConnect.Dispose();
            mSimConnect = null;
            Log.Information("Disconnected from simulator");
        }

        /// <summary>
        /// Filters SimConnect error reports: three codes are always ignored, and OUT_OF_BOUNDS and
        /// ILLEGAL_OPERATION are each ignored only once after a SquawkBox write has armed the
        /// matching flag.
        /// </summary>
        private void SimConnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            SIMCONNECT_EXCEPTION[] suppressedErrors = {
                // Usually the first error sent when connecting to a simulator.
                SIMCONNECT_EXCEPTION.ERROR,

                // Usually first error occurs on subscribing to a simulator event.
                SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID,

                // Occurs when SimConnect attempts to get data before the simulator has started all background tasks.
                SIMCONNECT_EXCEPTION.NAME_UNRECOGNIZED
            };

            if (suppressedErrors.Contains((SIMCONNECT_EXCEPTION)data.dwException))
                return;

            // The flag is cleared on its first match, so a second OUT_OF_BOUNDS after one write is
            // logged.
            if (mSuppressOutOfBoundsError && data.dwException == (uint)SIMCONNECT_EXCEPTION.OUT_OF_BOUNDS)
            {
                mSuppressOutOfBoundsError = false;
                return;
            }

            if (mSuppressIllegalOperationError && data.dwException == (uint)SIMCONNECT_EXCEPTION.ILLEGAL_OPERATION)
            {
                mSuppressIllegalOperationError = false;
                return;
            }

            // Logs both the numeric code and its enum name.
            Log.Error("SimConnect Error: {ErrorNumber} {ErrorText}", data.dwException, (SIMCONNECT_EXCEPTION)data.dwException);
        }

        /// <summary>
        /// Only the pause system event is handled; a data value of 1 means paused, and any other
        /// value sets IsPaused to false.
        /// </summary>
        private void SimConnect_OnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT data)
        {
            switch ((Events)data.uEventID)
            {
                case Events.SYS_PAUSE:
                    mSimulatorState.IsPaused = data.dwData == 1;
                    break;
            }
        }

        /// <summary>
        /// Copies changed simulator variables into SimulatorState, keyed by the request id each
        /// value was requested under.
        /// </summary>
        private void SimConnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            var request = (DataRequests)data.dwRequestID;

            if (request == DataRequests.TransponderState)
            {
                // Map simulator event data to local state model.
                var state = (IntegerData)((dynamic)data.dwData)[0];
                // Off, Standby and Test mean off; On means on without Mode C; Alt and Ground mean
                // on with Mode C. Any other value leaves both flags unchanged.
                switch (state.Value)
                {
                    case (int)TransponderState.Off:
                    case (int)TransponderState.Standby:
                    case (int)TransponderState.Test:
                        mSimulatorState.TransponderOn = false;
                        mSimulatorState.TransponderModeC = false;
                        break;
                    case (int)TransponderState.On:
                        mSimulatorState.TransponderOn = true;
                        mSimulatorState.TransponderModeC = false;
                        break;
                    case (int)TransponderState.Alt:
                    case (int)TransponderState.Ground:
                        mSimulatorState.TransponderOn = true;
                        mSimulatorState.TransponderModeC = true;
                        break;
                }
            }
            else
            {
                // Reflection sets the SimulatorState property named exactly like the request, for
                // example a request named FlapsPosition writes the FlapsPosition property. Every
                // such request therefore needs a settable property of that name whose type matches
                // the struct's Value, or GetProperty returns null and SetValue throws.
                typeof(SimulatorState).GetProperty(request.ToString()).SetValue(mSimulatorState, ((dynamic)data.dwData)[0].Value);
            }
        }

        /// <summary>
        /// Handles SquawkBox client data. A mode byte of 0 sets both TransponderOn and
        /// TransponderModeC to true, and any nonzero byte sets both to false; other request ids are
        /// ignored.
        /// </summary>
        private void SimConnect_OnRecvClientData(SimConnect sender, SIMCONNECT_RECV_CLIENT_DATA data)
        {
            switch ((DataRequests)data.dwRequestID)
            {
                case DataRequests.SquawkBoxTransponderMode:
                    mSimulatorState.TransponderOn = !GetBool(data);
                    mSimulatorState.TransponderModeC = !GetBool(data);
                    break;
            }
        }

        /// <summary>
        /// Treats the first byte of the client data as a flag: any nonzero value is true.
        /// </summary>
        private bool GetBool(SIMCONNECT_RECV_CLIENT_DATA data)
        {
            return (byte)((dynamic)data.dwData)[0] != 0;
        }

        /// <summary>
        /// Requests every request that is not sim-specific on the user aircraft, checked each
        /// simulation frame and sent only when the value changes.
        /// </summary>
        private void StartDataRequests()
        {
            foreach (DataRequests request in Enum.GetValues(typeof(DataRequests)))
            {
                if (request.IsSimSpecific())
                    continue;

                // Finds the definition whose name equals the request's name; Enum.Parse throws if
                // DataDefinitions has no such member, which aborts Connect.
                var dataDefinitionId = (DataDefinitions)Enum.Parse(typeof(DataDefinitions), request.ToString());
                mSimConnect.RequestDataOnSimObject(request, dataDefinitionId, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
            }
        }

        /// <summary>
        /// Set by the open handler; selects the simulator-variable path or the SquawkBox path for
        /// transponder reads and writes.
        /// </summary>
        private SimulatorType mSimulatorType;
        /// <summary>
        /// Armed by SetSquawkBoxClientDataAreaByte and cleared by the exception handler the first
        /// time a matching error arrives.
        /// </summary>
        private bool mSuppressOutOfBoundsError;
        private bool mSuppressIllegalOperationError;

        /// <summary>
        /// Msfs reports the transponder through its state variable. Other simulators report it
        /// through the SquawkBox mode byte, sent when the area is written and the value has
        /// changed.
        /// </summary>
        private void StartSimSpecificDataRequests()
        {
            if (mSimulatorType == SimulatorType.Msfs)
            {
                mSimConnect.RequestDataOnSimObject(DataRequests.TransponderState, DataDefinitions.TransponderState, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
            }
            else
            {
                mSimConnect.RequestClientData(ClientDataAreas.SquawkBox, DataRequests.SquawkBoxTransponderMode, DataDefinitions.SquawkBoxTransponderMode, SIMCONNECT_CLIENT_DATA_PERIOD.ON_SET, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
            }
        }
        
        /// <summary>
        /// Sends a mapped event to the user aircraft. It does nothing while there is no connection
        /// and drops COM failures, so keypad presses never throw. The data argument defaults to 0.
        /// </summary>
        private void TransmitClientEvent(Events e, uint data = 0U)
        {
            if (mSimConnect == null)
                return;

            try
            {
                mSimConnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, e, data, GroupId.NONE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
            catch (COMException)
            {
                // Can't deliver messages because simulator is in a weird state.
            }
        }

        /// <summary>
        /// Packs the decimal digits of num into 4-bit groups, lowest digit first. For 1200, the
        /// digits 0, 0, 2 and 1 land at shifts 0, 4, 8 and 12, giving 0x1200 (4608). Zero gives 0,
        /// and up to eight digits fit in the result.
        /// </summary>
        private uint GetBcd(uint num)
        {
            var result = 0U;
            var shift = 0;

            while (num != 0)
            {
                result += ((num % 10) << shift);
                shift += 4;
                num /= 10;
            }

            return result;
        }

        /// <summary>
        /// Writes a value to the user aircraft through a registered definition. The object must
        /// match that definition's layout, for example one int for TransponderState. It does
        /// nothing while disconnected.
        /// </summary>
        private void SetSimVar(DataDefinitions dataDef, object data)
        {
            if (mSimConnect == null)
                return;

            try
            {
                mSimConnect.SetDataOnSimObject(dataDef, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, data);
            }
            catch (COMException)
            {
                // Can't deliver messages because simulator is in a weird state.
            }
        }

        /// <summary>
        /// Scales 0 to 100 percent onto 0 to 16384, rounding up: 50 gives 8192 and 33 gives
        /// 5406.72, which becomes 5407. A negative percent yields a negative number, and
        /// Convert.ToUInt32 throws OverflowException for it.
        /// </summary>
        private uint PercentToAxisValue(int percent)
        {
            return Convert.ToUInt32(Math.Ceiling(16384 * (percent / 100.0)));
        }

        /// <summary>
        /// Drops the leading 100000 and the last digit before BCD-encoding. For example, 121500
        /// becomes (121500 - 100000) / 10 = 2150, sent as 0x2150, and 118025 becomes 1802.5,
        /// floored to 1802, sent as 0x1802.
        /// </summary>
        private void SetVhfFrequency(Events evt, int frequency)
        {
            TransmitClientEvent(evt, GetBcd((uint)Math.Floor((frequency - 100000) / 10.0)));
        }

        public void EngineAutoStart()
        {
            TransmitClientEvent(Events.ENGINE_AUTO_START);
        }

        public void EngineAutoShutdown()
        {
            TransmitClientEvent(Events.ENGINE_AUTO_SHUTDOWN);
        }

        public void SyncAltimeterSetting()
        {
            TransmitClientEvent(Events.BAROMETRIC);
        }

        public void SetAltimeter(double millibars)
        {
            // Sends millibars times 16, truncated; 1013.25 becomes 16212.
            TransmitClientEvent(Events.KOHLSMAN_SET, (uint)(millibars * 16));
        }

        public void SyncHeadingGyro()
        {
            TransmitClientEvent(Events.HEADING_GYRO_SET);
        }

        public void SetFlapsUp()
        {
            TransmitClientEvent(Events.FLAPS_UP);
        }

        public void SetFlapsFull()
        {
            TransmitClientEvent(Events.FLAPS_DOWN);
        }

        public void ExtendFlapsOneNotch()
        {
            TransmitClientEvent(Events.FLAPS_INCR);
        }

        public void RaiseFlapsOneNotch()
        {
            TransmitClientEvent(Events.FLAPS_DECR);
        }

        /// <summary>
        /// Sends the same axis value to four cowl flap events, so every cowl flap set through these
        /// events gets the same opening.
        /// </summary>
        public void SetCowlFlaps(int percentOpen)
        {
            var axisValue = PercentToAxisValue(percentOpen);
            TransmitClientEvent(Events.COWLFLAP1_SET, axisValue);
            TransmitClientEvent(Events.COWLFLAP2_SET, axisValue);
            TransmitClientEvent(Events.COWLFLAP3_SET, axisValue);
            TransmitClientEvent(Events.COWLFLAP4_SET, axisValue);
        }

        public void SetSpoilers(int percentExtended)
        {
            var axisValue = PercentToAxisValue(percentExtended);
            TransmitClientEvent(Events.SPOILERS_SET, axisValue);
        }

        public void ToggleSpoilersArmed()
        {
            TransmitClientEvent(Events.SPOILERS_ARM_TOGGLE);
        }

        public void AllLightsOn()
        {
            TransmitClientEvent(Events.ALL_LIGHTS_ON);
        }

        public void AllLightsOff()
        {
            TransmitClientEvent(Events.ALL_LIGHTS_OFF);
        }

        public void ToggleAllLights()
        {
            TransmitClientEvent(Events.ALL_LIGHTS_TOGGLE);
        }

        public void ToggleLandingLights()
        {
            TransmitClientEvent(Events.LANDING_LIGHTS_TOGGLE);
        }

        public void ToggleStrobeLights()
        {
            TransmitClientEvent(Events.STROBES_TOGGLE);
        }

        public void TogglePanelLights()
        {
            TransmitClientEvent(Events.PANEL_LIGHTS_TOGGLE);
        }

        public void ToggleBeaconLights()
        {
            TransmitClientEvent(Events.TOGGLE_BEACON_LIGHTS);
        }

        public void ToggleTaxiLights()
        {
            TransmitClientEvent(Events.TOGGLE_TAXI_LIGHTS);
        }

        public void ToggleLogoLights()
        {
            TransmitClientEvent(Events.TOGGLE_LOGO_LIGHTS);
        }

        public void ToggleRecognitionLights()
        {
            TransmitClientEvent(Events.TOGGLE_RECOGNITION_LIGHTS);
        }

        public void ToggleWingLights()
        {
            TransmitClientEvent(Events.TOGGLE_WING_LIGHTS);
        }

        public void ToggleNavLights()
        {
            TransmitClientEvent(Events.TOGGLE_NAV_LIGHTS);
        }

        public void ToggleCabinLights()
        {
            TransmitClientEvent(Events.TOGGLE_CABIN_LIGHTS);
        }

        public void ToggleGeneralLights()
        {
            TransmitClientEvent(Events.TOGGLE_GENERAL_LIGHTS);
        }

        public void ToggleLandingGear()
        {
            TransmitClientEvent(Events.GEAR_TOGGLE);
        }

        public void ToggleParkingBrake()
        {
            TransmitClientEvent(Events.PARKING_BRAKES);
        }

        public void TogglePitotHeat()
        {
            TransmitClientEvent(Events.PITOT_HEAT_TOGGLE);
        }

        public void ToggleNoSmokingSigns()
        {
            TransmitClientEvent(Events.CABIN_NO_SMOKING_ALERT_SWITCH_TOGGLE);
        }

        public void ToggleSeatbeltSigns()
        {
            TransmitClientEvent(Events.CABIN_SEATBELTS_ALERT_SWITCH_TOGGLE);
        }

        public void TogglePause()
        {
            TransmitClientEvent(Events.PAUSE_TOGGLE);
        }

        public void ToggleAutopilot()
        {
            TransmitClientEvent(Events.AP_MASTER);
        }

        public void ToggleAutothrottleArm()
        {
            TransmitClientEvent(Events.AUTO_THROTTLE_ARM);
        }

        public void ToggleFlightDirector()
        {
            TransmitClientEvent(Events.TOGGLE_FLIGHT_DIRECTOR);
        }

        public void ToggleToga()
        {
            TransmitClientEvent(Events.AUTO_THROTTLE_TO_GA);
        }

        public void ToggleYawDamper()
        {
            TransmitClientEvent(Events.YAW_DAMPER_TOGGLE);
        }

        public void ToggleHeadingHold()
        {
            TransmitClientEvent(Events.AP_PANEL_HEADING_HOLD);
        }

        public void ToggleAltitudeHold()
        {
            TransmitClientEvent(Events.AP_PANEL_ALTITUDE_HOLD);
        }

        public void ToggleAirspeedHold()
        {
            TransmitClientEvent(Events.AP_PANEL_SPEED_HOLD);
        }

        public void ToggleMachHold()
        {
            TransmitClientEvent(Events.AP_PANEL_MACH_HOLD);
        }

        public void ToggleAttitudeHold()
        {
            TransmitClientEvent(Events.AP_ATT_HOLD);
        }

        public void ToggleLocalizerHold()
        {
            TransmitClientEvent(Events.AP_LOC_HOLD);
        }

        public void ToggleApproachHold()
        {
            TransmitClientEvent(Events.AP_APR_HOLD);
        }

        public void ToggleWingLeveler()
        {
            TransmitClientEvent(Events.AP_WING_LEVELER);
        }

        public void ToggleBackCourseHold()
        {
            TransmitClientEvent(Events.AP_BC_HOLD);
        }

        public void ToggleNav1Hold()
        {
            TransmitClientEvent(Events.AP_NAV1_HOLD);
        }

        /// <summary>
        /// An int cast to uint keeps its 32-bit pattern in the default unchecked context. This
        /// matters for negative inputs, as with vertical speed.
        /// </summary>
        public void SetAutopilotHeading(int heading)
        {
            TransmitClientEvent(Events.HEADING_BUG_SET, (uint)heading);
        }

        public void SetAutopilotVerticalSpeed(int verticalSpeed)
        {
            // A descent such as -500 is sent as the two's-complement bits of -500, not as a
            // separate sign.
            TransmitClientEvent(Events.AP_VS_VAR_SET_ENGLISH, (uint)verticalSpeed);
        }

        public void SetAutopilotAirspeed(int airspeed)
        {
            TransmitClientEvent(Events.AP_SPD_VAR_SET, (uint)airspeed);
        }

        public void SetAutopilotMach(double mach)
        {
            // Mach is scaled by 100 and truncated toward zero, so 0.785 is sent as 78.
            TransmitClientEvent(Events.AP_MACH_VAR_SET, (uint)(mach * 100));
        }

        public void SetAutopilotAltitude(int altitude)
        {
            TransmitClientEvent(Events.AP_ALT_VAR_SET_ENGLISH, (uint)altitude);
        }

        public void SetCom1ActiveFrequency(int frequency)
        {
            SetVhfFrequency(Events.COM_RADIO_SET, frequency);
        }

        public void SetCom1StandbyFrequency(int frequency)
        {
            SetVhfFrequency(Events.COM_STBY_RADIO_SET, frequency);
        }

        public void SwapCom1Frequencies()
        {
            TransmitClientEvent(Events.COM_STBY_RADIO_SWAP);
        }

        public void Com1TransmitSelect()
        {
            TransmitClientEvent(Events.COM1_TRANSMIT_SELECT);
        }

        public void SetCom2ActiveFrequency(int frequency)
        {
            SetVhfFrequency(Events.COM2_RADIO_SET, frequency);
        }

        public void SetCom2StandbyFrequency(int frequency)
        {
            SetVhfFrequency(Events.COM2_STBY_RADIO_SET, frequency);
        }

        public void SwapCom2Frequencies()
        {
            TransmitClientEvent(Events.COM2_RADIO_SWAP);
        }

        public void Com2TransmitSelect()
        {
            TransmitClientEvent(Events.COM2_TRANSMIT_SELECT);
        }

        public void ToggleComReceiveBoth()
        {
            TransmitClientEvent(Events.COM_RECEIVE_ALL_TOGGLE);
        }

        public void SetNav1ActiveFrequency(int frequency)
        {
            SetVhfFrequency(Events.NAV1_RADIO_SET, frequency);
        }

        public void SetNav1StandbyFrequency(int frequency)
        {
            SetVhfFrequency(Events.NAV1_STBY_SET, frequency);
        }

        public void SwapNav1Frequencies()
        {
            TransmitClientEvent(Events.NAV1_RADIO_SWAP);
        }

        public void SetObsCourse1(int course)
        {
            TransmitClientEvent(Events.VOR1_SET, (uint)course);
        }

        public void SetNav2ActiveFrequency(int frequency)
        {
            SetVhfFrequency(Events.NAV2_RADIO_SET, frequency);
        }

        public void SetNav2StandbyFrequency(int frequency)
        {
            SetVhfFrequency(Events.NAV2_STBY_SET, frequency);
        }

        public void SwapNav2Frequencies()
        {
            TransmitClientEvent(Events.NAV2_RADIO_SWAP);
        }

        public void SetObsCourse2(int course)
        {
            TransmitClientEvent(Events.VOR2_SET, (uint)course);
        }

        public void ToggleDmeBetweenNav1and2()
        {
            TransmitClientEvent(Events.TOGGLE_DME);
        }

        public void ToggleGpsDrivesNav1()
        {
            TransmitClientEvent(Events.TOGGLE_GPS_DRIVES_NAV1);
        }

        /// <summary>
        /// The new state is the inverse of the last TransponderOn value received, not a fresh read
        /// from the simulator.
        /// </summary>
        public void ToggleTransponderOn()
        {
            var turningOn = !mSimulatorState.TransponderOn;
            if (mSimulatorType == SimulatorType.Msfs)
            {
                // On Msfs, turning the transponder on picks On and turning it off picks Off. The
                // decision is based on the last state received, not on a fresh read.
                SetSimVar(DataDefinitions.TransponderState, turningOn ? (int)TransponderState.On : (int)TransponderState.Off);
            }
            else
            {
                // On the SquawkBox path, 0 means on and 1 means off, matching how OnRecvClientData
                // reads the same byte back.
                SetSquawkBoxClientDataAreaByte(DataDefinitions.SquawkBoxTransponderMode, (byte)(turningOn ? 0: 1));
            }
        }

        public void ToggleTransponderModeC()
        {
            // Like ToggleTransponderOn, this flips the last received TransponderModeC value.
            var turningModeCOn = !mSimulatorState.TransponderModeC;
            if (mSimulatorType == SimulatorType.Msfs)
            {
                // Turning Mode C on selects Alt, and turning it off falls back to On, which leaves
                // the transponder on.
                SetSimVar(DataDefinitions.TransponderState, turningModeCOn ? (int)TransponderState.Alt : (int)TransponderState.On);
            }
            else
            {
                // Writes the same SquawkBox mode byte as ToggleTransponderOn, with 0 for Mode C
                // on.
                SetSquawkBoxClientDataAreaByte(DataDefinitions.SquawkBoxTransponderMode, (byte)(turningModeCOn ? 0 : 1));
            }
        }

        /// <summary>
        /// The code is sent as BCD, so 7000 goes out as 0x7000.
        /// </summary>
        public void SetTransponderCode(int code)
        {
            TransmitClientEvent(Events.XPNDR_SET, GetBcd((uint)code));
        }

        /// <summary>
        /// Writes 1 to the SquawkBox ident byte, whatever simulator type is connected.
        /// </summary>
        public void SetTransponderIdent()
        {
            SetSquawkBoxClientDataAreaByte(DataDefinitions.SquawkBoxTransponderIdent, 1);
        }

        /// <summary>
        /// Writes one byte into the SquawkBox client area. The suppression flags are armed before
        /// the write because the resulting error reports arrive later, through ReceiveMessage on
        /// the window hook.
        /// </summary>
        private void SetSquawkBoxClientDataAreaByte(DataDefinitions dataDefinitionId, byte value)
        {
            if (mSimConnect == null)
                return;

            // SimConnect returns an exception when an out of bounds write occurs, but the data is still written. Suppress this exception, but not other out of bounds exceptions.
            mSuppressOutOfBoundsError = true;

            // SimConnect returns an exception when an write to a read-only value occurs. Messages to SquawkBox are delivered anyway. 
            mSuppressIllegalOperationError = true;

            try
            {
                // Uses the DEFAULT flag with reserved 0; a COM failure is dropped, like the other
                // send paths.
                mSimConnect.SetClientData(ClientDataAreas.SquawkBox, dataDefinitionId, SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT, 0, value);
            }
            catch (COMException)
            {
                // Can't deliver messages because simulator is in a weird state.
            }
        }
    }
}

/*
 * Defines the numeric identifiers and interop structs used when exchanging events and data with
 * the simulator. Events names the actions to send, and DataDefinitions and DataRequests name the
 * values to define and request. ClientDataAreas and GroupId each supply a single identifier. The
 * three structs each wrap one int, bool or double in packed sequential layout for marshalling.
 * DataDefinitions and DataRequests list the same names in the same order, so every name the two
 * share has the same number in both.
 */
using System.Runtime.InteropServices;

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

/// <summary>
/// Each member's value is its position, starting with SYS_PAUSE at 0; inserting or reordering
/// members changes the number of every member after that point.
/// </summary>
public enum Events
{
    SYS_PAUSE,

    //Engine events
    ENGINE_AUTO_START,
    ENGINE_AUTO_SHUTDOWN,
    BAROMETRIC,
    KOHLSMAN_SET,
    HEADING_GYRO_SET,

    //Flap settings
    FLAPS_UP,
    FLAPS_DOWN,
    FLAPS_INCR,
    FLAPS_DECR,

    //Cowl flap settings
    COWLFLAP1_SET, COWLFLAP2_SET, COWLFLAP3_SET, COWLFLAP4_SET,

    //Spoiler settings
    SPOILERS_SET,
    SPOILERS_ARM_TOGGLE,

    //Light settings
    ALL_LIGHTS_ON, ALL_LIGHTS_OFF, ALL_LIGHTS_TOGGLE,

    LANDING_LIGHTS_TOGGLE,
    STROBES_TOGGLE,
    PANEL_LIGHTS_TOGGLE,
    TOGGLE_BEACON_LIGHTS,
    TOGGLE_TAXI_LIGHTS,
    TOGGLE_LOGO_LIGHTS,
    TOGGLE_RECOGNITION_LIGHTS,
    TOGGLE_WING_LIGHTS,
    TOGGLE_NAV_LIGHTS,
    TOGGLE_CABIN_LIGHTS,
    TOGGLE_GENERAL_LIGHTS,

    //Landing gear controls
    GEAR_TOGGLE,
    PARKING_BRAKES,

    //Misc switches
    PITOT_HEAT_TOGGLE,
    CABIN_NO_SMOKING_ALERT_SWITCH_TOGGLE,
    CABIN_SEATBELTS_ALERT_SWITCH_TOGGLE,
    PAUSE_TOGGLE,

    //Autopilot
    AP_MASTER,
    YAW_DAMPER_TOGGLE,
    AP_PANEL_HEADING_HOLD,
    AP_PANEL_ALTITUDE_HOLD,
    AP_PANEL_SPEED_HOLD,
    AUTO_THROTTLE_ARM,
    AUTO_THROTTLE_TO_GA,
    HEADING_BUG_SET,
    AP_PANEL_MACH_HOLD,
    AP_VS_VAR_SET_ENGLISH,
    AP_SPD_VAR_SET,
    AP_MACH_VAR_SET,
    AP_ALT_VAR_SET_ENGLISH,
    TOGGLE_FLIGHT_DIRECTOR,
    AP_ATT_HOLD,
    AP_LOC_HOLD,
    AP_APR_HOLD,
    AP_WING_LEVELER,
    AP_BC_HOLD,
    AP_NAV1_HOLD,

    //Radio settings
    COM_RADIO_SET,
    COM2_RADIO_SET,
    COM_STBY_RADIO_SET,
    COM2_STBY_RADIO_SET,
    NAV1_RADIO_SET,
    NAV2_RADIO_SET,
    XPNDR_SET,
    VOR1_SET,
    VOR2_SET,

    //DME settings
    TOGGLE_DME,

    //Com functions
    COM_STBY_RADIO_SWAP,
    COM2_RADIO_SWAP,
    NAV1_STBY_SET,
    NAV1_RADIO_SWAP,
    NAV2_STBY_SET,
    NAV2_RADIO_SWAP,
    COM1_TRANSMIT_SELECT,
    COM2_TRANSMIT_SELECT,
    COM_RECEIVE_ALL_TOGGLE,
    TOGGLE_GPS_DRIVES_NAV1,
}

/// <summary>
/// This enum matches DataRequests member for member through SquawkBoxTransponderMode; only its last
/// member, SquawkBoxTransponderIdent, has no counterpart there.
/// </summary>
public enum DataDefinitions
{
    AltimeterSettingInHg,
    AltimeterSettingMb,
    FlapsPosition,
    CowlFlapsPosition,
    SpoilersPosition,
    SpoilersArmed,
    LandingLightsOn,
    StrobeLightsOn,
    PanelLightsOn,
    BeaconLightsOn,
    TaxiLightsOn,
    LogoLightsOn,
    RecognitionLightsOn,
    WingLightsOn,
    NavLightsOn,
    CabinLightsOn,
    GeneralLightsOn,
    GearHandlePosition,
    ParkingBrakeSet,
    PitotHeatOn,
    NoSmokingSignOn,
    SeatbeltSignOn,
    AutopilotOn,
    YawDamperOn,
    HeadingHoldOn,
    AltitudeHoldOn,
    AirspeedHoldOn,
    AutothrottleArmed,
    TogaEngaged,
    HeadingHoldSetting,
    MachHoldOn,
    VerticalSpeedHoldSetting,
    AirspeedHoldSetting,
    MachHoldSetting,
    AltitudeHoldSetting,
    FlightDirectorOn,
    AttitudeHoldOn,
    LocalizerHoldOn,
    ApproachHoldOn,
    WingLevelerOn,
    BackcourseHoldOn,
    Nav1HoldOn,
    Com1ActiveFrequency,
    Com2ActiveFrequency,
    Com1StandbyFrequency,
    Com2StandbyFrequency,
    Nav1ActiveFrequency,
    Nav2ActiveFrequency,
    Nav1StandbyFrequency,
    Nav2StandbyFrequency,
    TransponderCode,
    TransponderState,
    Nav1ObsCourse,
    Nav2ObsCourse,
    SelectedDme,
    Com1Transmit,
    Com2Transmit,
    ComReceiveAll,
    GpsDrivesNav1,
    SquawkBoxTransponderMode,
    SquawkBoxTransponderIdent
}

/// <summary>
/// Sequential layout with Pack = 1 places fields in declaration order with no padding, so this
/// single int marshals as exactly 4 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct IntegerData
{
    public int Value;
}

/// <summary>
/// Under default interop marshalling a bool field becomes a 4-byte Win32 BOOL, so this struct
/// marshals as 4 bytes even though a managed bool occupies one.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BooleanData
{
    public bool Value;
}

/// <summary>
/// The single double marshals as 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct FloatingPointData
{
    public double Value;
}

/// <summary>
/// SquawkBox is the only member and has value 0.
/// </summary>
public enum ClientDataAreas
{
    SquawkBox
}

public enum DataRequests
{
    AltimeterSettingInHg,
    AltimeterSettingMb,
    FlapsPosition,
    CowlFlapsPosition,
    SpoilersPosition,
    SpoilersArmed,
    LandingLightsOn,
    StrobeLightsOn,
    PanelLightsOn,
    BeaconLightsOn,
    TaxiLightsOn,
    LogoLightsOn,
    RecognitionLightsOn,
    WingLightsOn,
    NavLightsOn,
    CabinLightsOn,
    GeneralLightsOn,
    GearHandlePosition,
    ParkingBrakeSet,
    PitotHeatOn,
    NoSmokingSignOn,
    SeatbeltSignOn,
    AutopilotOn,
    YawDamperOn,
    HeadingHoldOn,
    AltitudeHoldOn,
    AirspeedHoldOn,
    AutothrottleArmed,
    TogaEngaged,
    HeadingHoldSetting,
    MachHoldOn,
    VerticalSpeedHoldSetting,
    AirspeedHoldSetting,
    MachHoldSetting,
    AltitudeHoldSetting,
    FlightDirectorOn,
    AttitudeHoldOn,
    LocalizerHoldOn,
    ApproachHoldOn,
    WingLevelerOn,
    BackcourseHoldOn,
    Nav1HoldOn,
    Com1ActiveFrequency,
    Com2ActiveFrequency,
    Com1StandbyFrequency,
    Com2StandbyFrequency,
    Nav1ActiveFrequency,
    Nav2ActiveFrequency,
    Nav1StandbyFrequency,
    Nav2StandbyFrequency,
    TransponderCode,
    TransponderState,
    Nav1ObsCourse,
    Nav2ObsCourse,
    SelectedDme,
    Com1Transmit,
    Com2Transmit,
    ComReceiveAll,
    GpsDrivesNav1,
    SquawkBoxTransponderMode
}

/// <summary>
/// NONE is the only member and has value 0, so default(GroupId) equals NONE.
/// </summary>
public enum GroupId
{
    NONE
}

/*
 * Lists every action a keypad button can be bound to, grouped by aircraft system. Most members
 * share a name with an ISimAdapter method. The separate altimeter unit entries, the Multifunction
 * radio entries and the scratchpad entries have no method of the same name. Members take implicit
 * values counting up from zero in the order written.
 */
namespace BelnoBex.FlightSimulation.FsKeypad.Layouts;

public enum ButtonIds
{
    /// <summary>
    /// Because it is declared first, its value is 0, so default(ButtonIds) and any unassigned field
    /// of this type read as Placeholder.
    /// </summary>
    Placeholder,

    //Engines
    EngineAutoStart,
    EngineAutoShutdown,

    //Instruments
    SyncAltimeterSetting,
    /// <summary>
    /// There is one entry per unit, but ISimAdapter.SetAltimeter accepts only millibars.
    /// </summary>
    SetAltimeterInHg,
    SetAltimeterMb,
    SyncHeadingGyro,

    //Flaps
    SetFlapsUp,
    SetFlapsFull,
    RaiseFlapsOneNotch,
    ExtendFlapsOneNotch,

    //Cowl Flaps
    SetCowlFlaps,

    //Spoilers
    SetSpoilers,
    ToggleSpoilersArmed,

    //Lights
    AllLightsOn,
    AllLightsOff,
    ToggleAllLights,
    ToggleLandingLights,
    ToggleStrobeLights,
    TogglePanelLights,
    ToggleBeaconLights,
    ToggleTaxiLights,
    ToggleLogoLights,
    ToggleRecognitionLights,
    ToggleWingLights,
    ToggleNavLights,
    ToggleCabinLights,
    ToggleGeneralLights,

    //Gear
    ToggleLandingGear,
    ToggleParkingBrake,

    //Misc Switches
    TogglePitotHeat,
    ToggleNoSmokingSigns,
    ToggleSeatbeltSigns,
    TogglePause,

    //Autopilot
    ToggleAutopilot,
    ToggleAutothrottleArm,
    ToggleFlightDirector,
    ToggleToga,
    ToggleYawDamper,
    ToggleHeadingHold,
    ToggleAltitudeHold,
    ToggleAirspeedHold,
    ToggleMachHold,
    ToggleAttitudeHold,
    ToggleLocalizerHold,
    ToggleApproachHold,
    ToggleWingLeveler,
    ToggleBackCourseHold,
    ToggleNav1Hold,

    //Autopilot Targets
    SetAutopilotHeading,
    SetAutopilotVerticalSpeed,
    SetAutopilotAirspeed,
    SetAutopilotMach,
    SetAutopilotAltitude,

    //Radios
    Com1Multifunction,
    SetCom1ActiveFrequency,
    SetCom1StandbyFrequency,
    SwapCom1Frequencies,
    Com1TransmitSelect,

    Com2Multifunction,
    SetCom2ActiveFrequency,
    SetCom2StandbyFrequency,
    SwapCom2Frequencies,
    Com2TransmitSelect,
    ToggleComReceiveBoth,

    Nav1Multifunction,
    SetNav1ActiveFrequency,
    SetNav1StandbyFrequency,
    SwapNav1Frequencies,
    SetObsCourse1,

    Nav2Multifunction,
    SetNav2ActiveFrequency,
    SetNav2StandbyFrequency,
    SwapNav2Frequencies,
    SetObsCourse2,

    ToggleDmeBetweenNav1And2,
    ToggleGpsDrivesNav1,

    SetTransponderCode,
    ToggleTransponderOn,
    ToggleTransponderModeC,
    TransponderIdent,

    //Scratchpad
    ClearScratchpad,
    /// <summary>
    /// The ten digit entries are consecutive, so Scratchpad0 + n yields the entry for digit n when
    /// n is 0 to 9; for example, Scratchpad0 + 7 is Scratchpad7.
    /// </summary>
    Scratchpad0,
    Scratchpad1,
    Scratchpad2,
    Scratchpad3,
    Scratchpad4,
    Scratchpad5,
    Scratchpad6,
    Scratchpad7,
    Scratchpad8,
    Scratchpad9,
    ScratchpadDecimalPoint,
    /// <summary>
    /// Adding a member after this one leaves every existing value unchanged. Inserting one anywhere
    /// earlier shifts the number of every member after it, which matters wherever these values are
    /// stored as numbers.
    /// </summary>
    ScratchpadSign,
}

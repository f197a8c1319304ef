/*
 * Holds the latest known simulator status, instrument, control, light, switch, autopilot, avionics
 * and scratchpad values as plain settable properties for binding. The PropertyChanged weaver named
 * by the class attribute adds change notification to the auto-property setters, routed through
 * OnPropertyChanged, which raises the PropertyChanged event. No property reads or converts
 * another, so related values are each written separately by whatever code updates this object.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

[AddINotifyPropertyChangedInterface]
public class SimulatorState : INotifyPropertyChanged
{
    #region System

    public bool IsConnected { get; set; }

    public bool IsPaused { get; set; }

    #endregion

    #region Instruments

    /// <summary>
    /// Inches of mercury and millibars are two independent doubles; setting one leaves the other
    /// unchanged.
    /// </summary>
    public double AltimeterSettingInHg { get; set; }

    public double AltimeterSettingMb { get; set; }

    #endregion

    #region Controls

    public int FlapsPosition { get; set; }

    public int CowlFlapsPosition { get; set; }

    public int SpoilersPosition { get; set; }

    public bool SpoilersArmed { get; set; }

    #endregion

    #region Light Toggles

    public bool LandingLightsOn { get; set; }
    public bool StrobeLightsOn { get; set; }
    public bool PanelLightsOn { get; set; }
    public bool BeaconLightsOn { get; set; }
    public bool TaxiLightsOn { get; set; }
    public bool LogoLightsOn { get; set; }
    public bool RecognitionLightsOn { get; set; }
    public bool WingLightsOn { get; set; }
    public bool NavLightsOn { get; set; }
    public bool CabinLightsOn { get; set; }
    public bool GeneralLightsOn { get; set; }

    #endregion

    #region Switches

    /// <summary>
    /// A bool, so the gear handle is modelled as exactly two positions.
    /// </summary>
    public bool GearHandlePosition { get; set; }

    public bool ParkingBrakeSet { get; set; }

    public bool PitotHeatOn { get; set; }

    public bool NoSmokingSignOn { get; set; }

    public bool SeatbeltSignOn { get; set; }

    #endregion

    #region Autopilot

    public bool AutopilotOn { get; set; }

    public bool YawDamperOn { get; set; }

    public bool HeadingHoldOn { get; set; }

    public bool AltitudeHoldOn { get; set; }

    public bool AirspeedHoldOn { get; set; }

    public bool AutothrottleArmed { get; set; }

    public bool TogaEngaged { get; set; }

    /// <summary>
    /// Heading, vertical speed, airspeed and altitude targets are ints and carry no fraction.
    /// </summary>
    public int  HeadingHoldSetting  { get; set; }
    public bool MachHoldOn          { get; set; }

    public int VerticalSpeedHoldSetting { get; set; }

    public int AirspeedHoldSetting { get; set; }

    /// <summary>
    /// The Mach target is a double, unlike the other hold settings, so fractional values such as
    /// 0.78 are kept.
    /// </summary>
    public double MachHoldSetting { get; set; }

    public int AltitudeHoldSetting { get; set; }
    public bool FlightDirectorOn       { get; set; }
    public bool AttitudeHoldOn         { get; set; }
    public bool LocalizerHoldOn        { get; set; }
    public bool ApproachHoldOn         { get; set; }
    public bool WingLevelerOn          { get; set; }
    public bool BackcourseHoldOn       { get; set; }
    public bool Nav1HoldOn             { get; set; }

    #endregion

    #region Avionics

    public int SelectedDme { get; set; }

    public bool GpsDrivesNav1 { get; set; }

    /// <summary>
    /// Frequencies and the transponder code are plain ints with no range enforced here, so any int
    /// is accepted as written.
    /// </summary>
    public int Com1ActiveFrequency { get; set; }
    public int Com2ActiveFrequency { get; set; }
    public bool Com1Transmit { get; set; }

    public int Com1StandbyFrequency { get; set; }

    public int Com2StandbyFrequency { get; set; }
    public bool Com2Transmit { get; set; }

    public bool ComReceiveAll { get; set; }

    public int Nav1ActiveFrequency { get; set; }

    public int Nav1StandbyFrequency { get; set; }

    public int Nav1ObsCourse { get; set; }

    public int Nav2ActiveFrequency { get; set; }

    public int Nav2StandbyFrequency { get; set; }

    public int Nav2ObsCourse { get; set; }

    public int TransponderCode { get; set; }

    public bool TransponderOn { get; set; }

    public bool TransponderModeC { get; set; }

    public bool TransponderIdent { get; set; }

    #endregion

    #region FS2Crew State
    /// <summary>
    /// Starts as an empty string rather than null, so bound views and string operations have a
    /// value before the first update.
    /// </summary>
    public string Scratchpad { get; set; } = "";
    #endregion

    /// <summary>
    /// Null until a subscriber attaches; raising goes only through OnPropertyChanged.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// The null-conditional call reads the delegate once, so an unsubscribe between the null check
    /// and the call cannot cause a null reference.
    /// </summary>
    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
    {
        PropertyChanged?.Invoke(this, eventArgs);
    }
}

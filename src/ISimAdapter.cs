/*
 * Declares what a keypad front end can ask of a flight simulator: a read-only connection flag, an
 * asynchronous setup call that takes a WPF window, and one synchronous method per engine,
 * instrument, flap, light, switch, autopilot, radio and transponder action. Most actions take no
 * argument and toggle or trigger something in the simulator. The Set methods carry a numeric
 * target, all as int except the altimeter setting and the Mach target, which are double.
 */
using System.Threading.Tasks;
using System.Windows;

namespace BelnoBex.FlightSimulation.FsKeypad;

public interface ISimAdapter
{
    /// <summary>
    /// Only a getter is declared, so callers can read connection state but never set it through
    /// this interface.
    /// </summary>
    bool IsConnected { get; }
    /// <summary>
    /// Setup returns a Task, so a caller has to await it to see when setup completes or whether it
    /// failed.
    /// </summary>
    Task Initialize(Window window);
    void EngineAutoStart();
    void EngineAutoShutdown();
    void SyncAltimeterSetting();
    /// <summary>
    /// This is the only altimeter setter and it takes millibars, so a value entered in inches of
    /// mercury must be converted first; for example, 29.92 inHg × 33.8639 gives about 1013.2 mb.
    /// </summary>
    void SetAltimeter(double millibars);
    void SyncHeadingGyro();
    void SetFlapsUp();
    void SetFlapsFull();
    void ExtendFlapsOneNotch();
    void RaiseFlapsOneNotch();
    void SetCowlFlaps(int percentOpen);
    void SetSpoilers(int percentExtended);
    void ToggleSpoilersArmed();
    void AllLightsOn();
    void AllLightsOff();
    void ToggleAllLights();
    void ToggleLandingLights();
    void ToggleStrobeLights();
    void TogglePanelLights();
    void ToggleBeaconLights();
    void ToggleTaxiLights();
    void ToggleLogoLights();
    void ToggleRecognitionLights();
    void ToggleWingLights();
    void ToggleNavLights();
    void ToggleCabinLights();
    void ToggleGeneralLights();
    void ToggleLandingGear();
    void ToggleParkingBrake();
    void TogglePitotHeat();
    void ToggleNoSmokingSigns();
    void ToggleSeatbeltSigns();
    void TogglePause();
    void ToggleAutopilot();
    void ToggleAutothrottleArm();
    void ToggleFlightDirector();
    void ToggleToga();
    void ToggleYawDamper();
    void ToggleHeadingHold();
    void ToggleAltitudeHold();
    void ToggleAirspeedHold();
    void ToggleMachHold();
    void ToggleAttitudeHold();
    void ToggleLocalizerHold();
    void ToggleApproachHold();
    void ToggleWingLeveler();
    void ToggleBackCourseHold();
    void ToggleNav1Hold();
    void SetAutopilotHeading(int heading);
    void SetAutopilotVerticalSpeed(int verticalSpeed);
    void SetAutopilotAirspeed(int airspeed);
    /// <summary>
    /// Mach is the only autopilot target passed as a double, which keeps a fractional target such
    /// as 0.78; heading, vertical speed, airspeed and altitude are whole numbers.
    /// </summary>
    void SetAutopilotMach(double mach);
    void SetAutopilotAltitude(int altitude);
    void SetCom1ActiveFrequency(int frequency);
    void SetCom1StandbyFrequency(int frequency);
    void SwapCom1Frequencies();
    void Com1TransmitSelect();
    void SetCom2ActiveFrequency(int frequency);
    void SetCom2StandbyFrequency(int frequency);
    void SwapCom2Frequencies();
    void Com2TransmitSelect();
    void ToggleComReceiveBoth();
    void SetNav1ActiveFrequency(int frequency);
    void SetNav1StandbyFrequency(int frequency);
    void SwapNav1Frequencies();
    void SetObsCourse1(int course);
    void SetNav2ActiveFrequency(int frequency);
    void SetNav2StandbyFrequency(int frequency);
    void SwapNav2Frequencies();
    void SetObsCourse2(int course);
    void ToggleDmeBetweenNav1and2();
    void ToggleGpsDrivesNav1();
    void ToggleTransponderOn();
    void ToggleTransponderModeC();
    void SetTransponderCode(int code);
    void SetTransponderIdent();
}

/*
 * Turns soft-keypad button presses into simulator actions. The constructor builds a table once,
 * mapping each button id to a lambda. Process checks the connection and the scratchpad, runs the
 * matching lambda, and clears the scratchpad afterwards for buttons that consume it. The
 * scratchpad is a short string held in the shared SimulatorState. The digit, decimal-point, sign
 * and clear buttons edit it, and the GetScratchpadAs helpers parse it into headings, frequencies,
 * altimeter settings and other values, rejecting bad input with exceptions. Transponder ident is
 * the one handler that sets a state flag and clears it again after a delay.
 */
using BelnoBex.FlightSimulation.FsKeypad.Exceptions;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BelnoBex.FlightSimulation.FsKeypad.Commands
{
    /// <summary>
    /// Controls the interaction between the soft keypad UI and the simulator.
    /// </summary>
    public class CommandManager: ICommandManager
    {
        private readonly ISimAdapter mSimAdapter;
        private readonly SimulatorState mSimulatorState;
        /// <summary>
        /// Incremented by every ident press. Each TriggerTransponderIdent call keeps the value it
        /// produced as its own generation, and compares it with this field after the delay.
        /// </summary>
        private int mIdentCount;
        /// <summary>
        /// Seven characters hold a VHF frequency typed with its decimal point, such as 122.800, or
        /// a four-digit code with room to spare. AddScratchpadCharacter refuses the eighth
        /// character.
        /// </summary>
        private const int SCRATCHPAD_MAX_LENGTH = 7;
        private const int IDENT_DURATION = 12000;

        /// <summary>
        /// The multifunction, cowl-flap and spoiler handlers read this at press time to choose
        /// between applying the typed value and their empty-scratchpad action.
        /// </summary>
        private bool HaveScratchpad => !string.IsNullOrEmpty(mSimulatorState.Scratchpad);

        /// <summary>
        /// Keyed by button id. Process looks a button up here after its validation checks, so any
        /// id without an entry ends in NotImplementedException.
        /// </summary>
        private readonly Dictionary<ButtonIds, Action> mHandlers = new Dictionary<ButtonIds, Action>();
        public CommandManager(ISimAdapter simAdapter, SimulatorState simulatorState)
        {
            mSimAdapter = simAdapter;
            mSimulatorState = simulatorState;
            // The lambdas capture this and read the scratchpad and state only when invoked, so the
            // table is built once and never rebuilt.
            DefineHandlers();
        }

        /// <summary>
        /// Each assignment indexes the dictionary by key, so a second line for the same id would
        /// silently replace the first rather than throw.
        /// </summary>
        private void DefineHandlers()
        {
            mHandlers[ButtonIds.EngineAutoStart] = () => mSimAdapter.EngineAutoStart();
            mHandlers[ButtonIds.EngineAutoShutdown] = () => mSimAdapter.EngineAutoShutdown();
            mHandlers[ButtonIds.SyncAltimeterSetting] = () => mSimAdapter.SyncAltimeterSetting();
            // Both altimeter buttons share one parser, which picks the unit from the range of the
            // typed number rather than from the button pressed.
            mHandlers[ButtonIds.SetAltimeterInHg] = () => mSimAdapter.SetAltimeter(GetScratchpadAsMillibars());
            mHandlers[ButtonIds.SetAltimeterMb] = () => mSimAdapter.SetAltimeter(GetScratchpadAsMillibars());
            mHandlers[ButtonIds.SyncHeadingGyro] = () => mSimAdapter.SyncHeadingGyro();
            mHandlers[ButtonIds.SetFlapsUp] = () => mSimAdapter.SetFlapsUp();
            mHandlers[ButtonIds.SetFlapsFull] = () => mSimAdapter.SetFlapsFull();
            mHandlers[ButtonIds.RaiseFlapsOneNotch] = () => mSimAdapter.RaiseFlapsOneNotch();
            mHandlers[ButtonIds.ExtendFlapsOneNotch] = () => mSimAdapter.ExtendFlapsOneNotch();
            // With a value, 0 to 100 sets the position. With an empty scratchpad the flaps toggle:
            // InvertPercentage turns any open position into 0 and a closed one into 100.
            mHandlers[ButtonIds.SetCowlFlaps] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetCowlFlaps(GetScratchpadAsPercentage());
                }
                else
                {
                    mSimAdapter.SetCowlFlaps(InvertPercentage(mSimulatorState.CowlFlapsPosition));
                }
            };
            // Same rule as cowl flaps: a typed percentage sets the position, and an empty
            // scratchpad toggles between 0 and 100.
            mHandlers[ButtonIds.SetSpoilers] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetSpoilers(GetScratchpadAsPercentage());
                }
                else
                {
                    mSimAdapter.SetSpoilers(InvertPercentage(mSimulatorState.SpoilersPosition));
                }
            };
            mHandlers[ButtonIds.ToggleSpoilersArmed] = () => mSimAdapter.ToggleSpoilersArmed();
            mHandlers[ButtonIds.AllLightsOn] = () => mSimAdapter.AllLightsOn();
            mHandlers[ButtonIds.AllLightsOff] = () => mSimAdapter.AllLightsOff();
            mHandlers[ButtonIds.ToggleAllLights] = () => mSimAdapter.ToggleAllLights();
            mHandlers[ButtonIds.ToggleLandingLights] = () => mSimAdapter.ToggleLandingLights();
            mHandlers[ButtonIds.ToggleStrobeLights] = () => mSimAdapter.ToggleStrobeLights();
            mHandlers[ButtonIds.TogglePanelLights] = () => mSimAdapter.TogglePanelLights();
            mHandlers[ButtonIds.ToggleBeaconLights] = () => mSimAdapter.ToggleBeaconLights();
            mHandlers[ButtonIds.ToggleTaxiLights] = () => mSimAdapter.ToggleTaxiLights();
            mHandlers[ButtonIds.ToggleLogoLights] = () => mSimAdapter.ToggleLogoLights();
            mHandlers[ButtonIds.ToggleRecognitionLights] = () => mSimAdapter.ToggleRecognitionLights();
            mHandlers[ButtonIds.ToggleWingLights] = () => mSimAdapter.ToggleWingLights();
            mHandlers[ButtonIds.ToggleNavLights] = () => mSimAdapter.ToggleNavLights();
            mHandlers[ButtonIds.ToggleCabinLights] = () => mSimAdapter.ToggleCabinLights();
            mHandlers[ButtonIds.ToggleGeneralLights] = () => mSimAdapter.ToggleGeneralLights();
            mHandlers[ButtonIds.ToggleLandingGear] = () => mSimAdapter.ToggleLandingGear();
            mHandlers[ButtonIds.ToggleParkingBrake] = () => mSimAdapter.ToggleParkingBrake();
            mHandlers[ButtonIds.TogglePitotHeat] = () => mSimAdapter.TogglePitotHeat();
            mHandlers[ButtonIds.ToggleNoSmokingSigns] = () => mSimAdapter.ToggleNoSmokingSigns();
            mHandlers[ButtonIds.ToggleSeatbeltSigns] = () => mSimAdapter.ToggleSeatbeltSigns();
            mHandlers[ButtonIds.TogglePause] = () => mSimAdapter.TogglePause();
            mHandlers[ButtonIds.ToggleAutopilot] = () => mSimAdapter.ToggleAutopilot();
            mHandlers[ButtonIds.ToggleAutothrottleArm] = () => mSimAdapter.ToggleAutothrottleArm();
            mHandlers[ButtonIds.ToggleFlightDirector] = () => mSimAdapter.ToggleFlightDirector();
            mHandlers[ButtonIds.ToggleToga] = () => mSimAdapter.ToggleToga();
            mHandlers[ButtonIds.ToggleYawDamper] = () => mSimAdapter.ToggleYawDamper();
            mHandlers[ButtonIds.ToggleHeadingHold] = () => mSimAdapter.ToggleHeadingHold();
            mHandlers[ButtonIds.ToggleAltitudeHold] = () => mSimAdapter.ToggleAltitudeHold();
            mHandlers[ButtonIds.ToggleAirspeedHold] = () => mSimAdapter.ToggleAirspeedHold();
            mHandlers[ButtonIds.ToggleMachHold] = () => mSimAdapter.ToggleMachHold();
            mHandlers[ButtonIds.ToggleAttitudeHold] = () => mSimAdapter.ToggleAttitudeHold();
            mHandlers[ButtonIds.ToggleLocalizerHold] = () => mSimAdapter.ToggleLocalizerHold();
            mHandlers[ButtonIds.ToggleApproachHold] = () => mSimAdapter.ToggleApproachHold();
            mHandlers[ButtonIds.ToggleWingLeveler] = () => mSimAdapter.ToggleWingLeveler();
            mHandlers[ButtonIds.ToggleBackCourseHold] = () => mSimAdapter.ToggleBackCourseHold();
            mHandlers[ButtonIds.ToggleNav1Hold] = () => mSimAdapter.ToggleNav1Hold();
            mHandlers[ButtonIds.SetAutopilotHeading] = () => mSimAdapter.SetAutopilotHeading(GetScratchpadAsHeading());
            // Vertical speed is taken as a plain int with no range check, so a value negated with
            // the sign button passes through as a negative rate.
            mHandlers[ButtonIds.SetAutopilotVerticalSpeed] = () => mSimAdapter.SetAutopilotVerticalSpeed(GetScratchpadAsInt());
            mHandlers[ButtonIds.SetAutopilotAirspeed] = () => mSimAdapter.SetAutopilotAirspeed(GetScratchpadAsAirspeed());
            mHandlers[ButtonIds.SetAutopilotMach] = () => mSimAdapter.SetAutopilotMach(GetScratchpadAsMach());
            mHandlers[ButtonIds.SetAutopilotAltitude] = () => mSimAdapter.SetAutopilotAltitude(GetScratchpadAsAltitude());
            // With a value, the typed frequency goes to standby. With an empty scratchpad the
            // active and standby frequencies swap. COM2, NAV1 and NAV2 follow the same pattern.
            mHandlers[ButtonIds.Com1Multifunction] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetCom1StandbyFrequency(GetScratchpadAsVhfFrequency());
                }
                else
                {
                    mSimAdapter.SwapCom1Frequencies();
                }
            };
            mHandlers[ButtonIds.SetCom1ActiveFrequency] = () => mSimAdapter.SetCom1ActiveFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SetCom1StandbyFrequency] = () => mSimAdapter.SetCom1StandbyFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SwapCom1Frequencies] = () => mSimAdapter.SwapCom1Frequencies();
            mHandlers[ButtonIds.Com1TransmitSelect] = () => mSimAdapter.Com1TransmitSelect();
            mHandlers[ButtonIds.Com2Multifunction] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetCom2StandbyFrequency(GetScratchpadAsVhfFrequency()); 
                }
                else
                {
                    mSimAdapter.SwapCom2Frequencies();
                }
            };
            mHandlers[ButtonIds.SetCom2ActiveFrequency] = () => mSimAdapter.SetCom2ActiveFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SetCom2StandbyFrequency] = () => mSimAdapter.SetCom2StandbyFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SwapCom2Frequencies] = () => mSimAdapter.SwapCom2Frequencies();
            mHandlers[ButtonIds.Com2TransmitSelect] = () => mSimAdapter.Com2TransmitSelect();
            mHandlers[ButtonIds.ToggleComReceiveBoth] = () => mSimAdapter.ToggleComReceiveBoth();
            mHandlers[ButtonIds.Nav1Multifunction] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetNav1StandbyFrequency(GetScratchpadAsVhfFrequency());
                }
                else
                {
                    mSimAdapter.SwapNav1Frequencies();
                }
            };
            mHandlers[ButtonIds.SetNav1ActiveFrequency] = () => mSimAdapter.SetNav1ActiveFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SetNav1StandbyFrequency] = () => mSimAdapter.SetNav1StandbyFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SwapNav1Frequencies] = () => mSimAdapter.SwapNav1Frequencies();
            mHandlers[ButtonIds.SetObsCourse1] = () => mSimAdapter.SetObsCourse1(GetScratchpadAsHeading());
            mHandlers[ButtonIds.Nav2Multifunction] = () =>
            {
                if (HaveScratchpad)
                {
                    mSimAdapter.SetNav2StandbyFrequency(GetScratchpadAsVhfFrequency());
                }
                else
                {
                    mSimAdapter.SwapNav2Frequencies();
                }
            };
            mHandlers[ButtonIds.SetNav2ActiveFrequency] = () => mSimAdapter.SetNav2ActiveFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SetNav2StandbyFrequency] = () => mSimAdapter.SetNav2StandbyFrequency(GetScratchpadAsVhfFrequency());
            mHandlers[ButtonIds.SwapNav2Frequencies] = () => mSimAdapter.SwapNav2Frequencies();
            mHandlers[ButtonIds.SetObsCourse2] = () => mSimAdapter.SetObsCourse2(GetScratchpadAsHeading());
            mHandlers[ButtonIds.ToggleDmeBetweenNav1And2] = () => mSimAdapter.ToggleDmeBetweenNav1and2();
            mHandlers[ButtonIds.ToggleGpsDrivesNav1] = () => mSimAdapter.ToggleGpsDrivesNav1();
            // The code is validated as four octal digits before it is sent.
            mHandlers[ButtonIds.SetTransponderCode] = () => mSimAdapter.SetTransponderCode(GetScratchpadAsTransponderCode());
            mHandlers[ButtonIds.ToggleTransponderOn] = () => mSimAdapter.ToggleTransponderOn();
            mHandlers[ButtonIds.ToggleTransponderModeC] = () => mSimAdapter.ToggleTransponderModeC();
            mHandlers[ButtonIds.TransponderIdent] = async () => await TriggerTransponderIdent();
            // Digit and decimal-point buttons only append text. Parsing is deferred until a
            // consuming button is pressed, so partial entries like "12." are allowed here.
            mHandlers[ButtonIds.Scratchpad0] = () => AddScratchpadCharacter('0');
            mHandlers[ButtonIds.Scratchpad1] = () => AddScratchpadCharacter('1');
            mHandlers[ButtonIds.Scratchpad2] = () => AddScratchpadCharacter('2');
            mHandlers[ButtonIds.Scratchpad3] = () => AddScratchpadCharacter('3');
            mHandlers[ButtonIds.Scratchpad4] = () => AddScratchpadCharacter('4');
            mHandlers[ButtonIds.Scratchpad5] = () => AddScratchpadCharacter('5');
            mHandlers[ButtonIds.Scratchpad6] = () => AddScratchpadCharacter('6');
            mHandlers[ButtonIds.Scratchpad7] = () => AddScratchpadCharacter('7');
            mHandlers[ButtonIds.Scratchpad8] = () => AddScratchpadCharacter('8');
            mHandlers[ButtonIds.Scratchpad9] = () => AddScratchpadCharacter('9');
            mHandlers[ButtonIds.ScratchpadDecimalPoint] = () => AddScratchpadCharacter('.');
            mHandlers[ButtonIds.ScratchpadSign] = () => InvertScratchpadSign();
            mHandlers[ButtonIds.ClearScratchpad] = () => ClearScratchpad();
        }

        /// <summary>
        /// Checks run in a fixed order: connection, then a required scratchpad value, then the
        /// handler lookup. A rejected press therefore never reaches the adapter and leaves the
        /// scratchpad untouched.
        /// </summary>
        public void Process(ButtonPressCommand command)
        {
            if (!mSimAdapter.IsConnected)
            {
                throw new CommandValidationException("Not connected to simulator.");
            }

            // Buttons that demand a value are rejected before their parser runs, so helpers like
            // GetScratchpadAsInt are not reached with an empty string through this path.
            if (command.ButtonId.RequiresScratchpad() && string.IsNullOrEmpty(mSimulatorState.Scratchpad))
            {
                throw new CommandValidationException("No value entered in scratchpad.");
            }

            if (!mHandlers.ContainsKey(command.ButtonId))
            {
                throw new NotImplementedException($"No handler for {command.ButtonId}.");
            }

            try
            {
                // The parse helpers run inside the handler before the adapter call. A parse
                // failure therefore aborts the handler before anything is sent to the simulator.
                mHandlers[command.ButtonId].Invoke();
            }
            catch (FormatException)
            {
                // A FormatException from int.Parse or double.Parse, for example "12.5" given to an
                // integer field, reaches the caller as the same validation error type as the range
                // checks.
                throw new CommandValidationException("Invalid scratchpad value.");
            }

            // Clearing happens only after the handler returns normally. Any exception above skips
            // this, so the user can correct the entry instead of retyping it.
            if (command.ButtonId.UsesScratchpad())
            {
                ClearScratchpad();
            }
        }

        /// <summary>
        /// The adapter is told to ident once. The local flag is then held true for IDENT_DURATION
        /// milliseconds (12 s) and cleared afterwards, unless a later ident has started meanwhile,
        /// which then holds it for its own full duration. The handler is an async lambda run through
        /// Action, so Process returns at the first await without waiting for the delay.
        /// </summary>
        private async Task TriggerTransponderIdent()
        {
            mSimAdapter.SetTransponderIdent();
            mSimulatorState.TransponderIdent = true;
            // Pre-increment gives each call a distinct value. Two presses 5 seconds apart get 1
            // and 2, and only the second may clear the flag, 12 seconds after it started.
            var identCount = ++mIdentCount;
            await Task.Delay(IDENT_DURATION);
            // A mismatch means a newer ident began during the delay. That newer call now owns
            // clearing the flag.
            if (identCount == mIdentCount)
            {
                mSimulatorState.TransponderIdent = false;
            }
        }

        private void AddScratchpadCharacter(char c)
        {
            // The length is checked before appending, so a scratchpad of 7 characters rejects the
            // next key and keeps its content.
            if (mSimulatorState.Scratchpad.Length >= SCRATCHPAD_MAX_LENGTH)
            {
                throw new CommandValidationException("Scratchpad too long.");
            }
            mSimulatorState.Scratchpad += c;
        }

        private void InvertScratchpadSign()
        {
            // Toggles a leading minus. "250" becomes "-250" and back. Once added, the minus counts
            // toward the seven-character limit.
            if (mSimulatorState.Scratchpad.StartsWith("-"))
            {
                mSimulatorState.Scratchpad = mSimulatorState.Scratchpad.Substring(1);
            }
            else
            {
                mSimulatorState.Scratchpad = $"-{mSimulatorState.Scratchpad}";
            }
        }

        private void ClearScratchpad()
        {
            mSimulatorState.Scratchpad = "";
        }

        private int GetScratchpadAsInt()
        {
            // Uses int.Parse, which throws FormatException on text such as "12.5", "." or "-".
            // Process turns that into a validation error.
            return int.Parse(mSimulatorState.Scratchpad);
        }

        private double GetScratchpadAsDouble()
        {
            // double.Parse follows the current culture's number format, so the decimal point typed
            // on the keypad is read according to that culture.
            return double.Parse(mSimulatorState.Scratchpad);
        }

        private int GetScratchpadAsPercentage()
        {
            int i = GetScratchpadAsInt();
            // The accepted range is 0 to 100 inclusive, so "-5" or "150" is rejected with the
            // typed text in the message.
            if (i < 0 || i > 100)
            {
                throw new CommandValidationException($"Invalid percentage: {mSimulatorState.Scratchpad}");
            }
            return i;
        }

        private int InvertPercentage(int percentage)
        {
            // Any position above zero maps to 0, and zero maps to 100. For example, 30 gives 0,
            // and 0 gives 100.
            return percentage > 0 ? 0 : 100;
        }

        private int GetScratchpadAsHeading()
        {
            int heading = GetScratchpadAsInt();
            // 360 is accepted alongside 0, so both values pass through to the adapter unchanged.
            if (heading < 0 || heading > 360)
            {
                throw new CommandValidationException($"Invalid heading: {mSimulatorState.Scratchpad}");
            }
            return heading;
        }

        private double InchesToMillibars(double inches)
        {
            // One inch of mercury is 33.8639 millibars (hectopascals).
            return inches * 33.8639;
        }

        private double GetScratchpadAsMillibars()
        {
            double value = GetScratchpadAsDouble();
            // Three ranges are tried in turn. 29.92 is read as inches and converts to about
            // 1013.21 mb.
            if (value >= 27 && value <= 33)
            {
                return InchesToMillibars(value);
            }
            // The same setting typed without its decimal point, 2992, is divided by 100 to 29.92
            // and converted the same way.
            if (value >= 2700 && value <= 3300)
            {
                return InchesToMillibars(value / 100.0);
            }
            // Values from 947 to 1085 are taken as millibars and returned unchanged, for example
            // 1013. Anything outside all three ranges, such as 500, is rejected.
            if (value >= 947 && value <= 1085)
            {
                return value;
            }
            throw new CommandValidationException($"Invalid altimeter setting: {mSimulatorState.Scratchpad}");
        }

        private int GetScratchpadAsAirspeed()
        {
            int airspeed = GetScratchpadAsInt();
            if (airspeed < 0)
            {
                throw new CommandValidationException($"Invalid airspeed: {mSimulatorState.Scratchpad}");
            }
            return airspeed;
        }

        private double GetScratchpadAsMach()
        {
            double mach = GetScratchpadAsDouble();
            if (mach < 0)
            {
                throw new CommandValidationException($"Invalid mach number: {mSimulatorState.Scratchpad}");
            }
            // Values of 10 or more are read as Mach without the leading "0.": 82 becomes 0.82,
            // while 0.82 typed directly stays 0.82.
            return mach >= 10 ? (mach / 100) : mach;
        }

        private int GetScratchpadAsAltitude()
        {
            int altitude = GetScratchpadAsInt();
            if (altitude < 0)
            {
                throw new CommandValidationException($"Invalid altitude: {mSimulatorState.Scratchpad}");
            }
            return altitude;
        }

        private int GetScratchpadAsVhfFrequency()
        {
            // At least two characters are required. A single digit, or a lone "." or "-", is
            // rejected here before parsing.
            if (mSimulatorState.Scratchpad.Length < 2)
            {
                throw new CommandValidationException($"Invalid frequency: {mSimulatorState.Scratchpad}");
            }
            // Dots are removed and the result is padded to six digits, giving the frequency in
            // kHz. "122.8" becomes "1228", then 122800, and "118" becomes 118000.
            return int.Parse(mSimulatorState.Scratchpad.Replace(".", "").PadRight(6, '0'));
        }

        private int GetScratchpadAsTransponderCode()
        {
            const string regExPattern = "^[0-7]{4}$";
            // Four characters, each 0 to 7. "7700" passes, while "7800" or "770" is rejected.
            if (!Regex.IsMatch(mSimulatorState.Scratchpad, regExPattern))
            {
                throw new CommandValidationException($"Invalid transponder code: {mSimulatorState.Scratchpad}");
            }
            // The digits are parsed as a decimal int, so "7700" becomes 7700 and "0123" becomes
            // 123.
            return GetScratchpadAsInt();
        }
    }
}

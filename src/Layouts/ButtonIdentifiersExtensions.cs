/*
 * Maps each ButtonIds value to display data for the keypad: a category name for grouping, whether
 * the button needs or can use scratchpad input, and a readable label. Each method is a pure switch
 * over the enum, so values not listed fall through to a default: Miscellaneous, false, or the
 * generated label. UsesScratchpad builds on RequiresScratchpad, so any button that requires the
 * scratchpad is also reported as using it. A new enum member needs a matching case in every method
 * where its default result would be wrong.
 */
namespace BelnoBex.FlightSimulation.FsKeypad.Layouts
{
    using System.Text.RegularExpressions;

    public static class ButtonIdentifiersExtensions
    {
        /// <summary>
        /// Returns the group heading for a button. Stacked case labels share one return, and since
        /// C# allows each value in only one case label, a button belongs to exactly one group.
        /// </summary>
        public static string GetCategory(this ButtonIds buttonId)
        {
            switch (buttonId)
            {
                case ButtonIds.SyncAltimeterSetting:
                case ButtonIds.SetAltimeterInHg:
                case ButtonIds.SetAltimeterMb:
                    return "Altimeter";

                case ButtonIds.AllLightsOn:
                case ButtonIds.AllLightsOff:
                case ButtonIds.ToggleAllLights:
                case ButtonIds.ToggleLandingLights:
                case ButtonIds.ToggleStrobeLights:
                case ButtonIds.TogglePanelLights:
                case ButtonIds.ToggleBeaconLights:
                case ButtonIds.ToggleTaxiLights:
                case ButtonIds.ToggleLogoLights:
                case ButtonIds.ToggleRecognitionLights:
                case ButtonIds.ToggleWingLights:
                case ButtonIds.ToggleNavLights:
                case ButtonIds.ToggleCabinLights:
                case ButtonIds.ToggleGeneralLights:
                    return "Lights";

                case ButtonIds.ToggleAutopilot:
                case ButtonIds.ToggleAutothrottleArm:
                case ButtonIds.ToggleFlightDirector:
                case ButtonIds.ToggleToga:
                case ButtonIds.ToggleYawDamper:
                case ButtonIds.ToggleHeadingHold:
                case ButtonIds.ToggleAltitudeHold:
                case ButtonIds.ToggleAirspeedHold:
                case ButtonIds.ToggleMachHold:
                case ButtonIds.ToggleAttitudeHold:
                case ButtonIds.ToggleLocalizerHold:
                case ButtonIds.ToggleApproachHold:
                case ButtonIds.ToggleWingLeveler:
                case ButtonIds.ToggleBackCourseHold:
                case ButtonIds.ToggleNav1Hold:
                case ButtonIds.SetAutopilotHeading:
                case ButtonIds.SetAutopilotVerticalSpeed:
                case ButtonIds.SetAutopilotAirspeed:
                case ButtonIds.SetAutopilotMach:
                case ButtonIds.SetAutopilotAltitude:
                    return "Autopilot";

                case ButtonIds.Com1Multifunction:
                case ButtonIds.SetCom1ActiveFrequency:
                case ButtonIds.SetCom1StandbyFrequency:
                case ButtonIds.SwapCom1Frequencies:
                case ButtonIds.Com1TransmitSelect:
                case ButtonIds.Com2Multifunction:
                case ButtonIds.SetCom2ActiveFrequency:
                case ButtonIds.SetCom2StandbyFrequency:
                case ButtonIds.SwapCom2Frequencies:
                case ButtonIds.Com2TransmitSelect:
                case ButtonIds.ToggleComReceiveBoth:
                    return "COM Radios";

                case ButtonIds.Nav1Multifunction:
                case ButtonIds.SetNav1ActiveFrequency:
                case ButtonIds.SetNav1StandbyFrequency:
                case ButtonIds.SwapNav1Frequencies:
                case ButtonIds.SetObsCourse1:
                case ButtonIds.Nav2Multifunction:
                case ButtonIds.SetNav2ActiveFrequency:
                case ButtonIds.SetNav2StandbyFrequency:
                case ButtonIds.SwapNav2Frequencies:
                case ButtonIds.SetObsCourse2:
                case ButtonIds.ToggleDmeBetweenNav1And2:
                case ButtonIds.ToggleGpsDrivesNav1:
                    return "NAV Radios";

                case ButtonIds.SetTransponderCode:
                case ButtonIds.ToggleTransponderOn:
                case ButtonIds.ToggleTransponderModeC:
                case ButtonIds.TransponderIdent:
                    return "Transponder";

                case ButtonIds.SetFlapsUp:
                case ButtonIds.SetFlapsFull:
                case ButtonIds.RaiseFlapsOneNotch:
                case ButtonIds.ExtendFlapsOneNotch:
                case ButtonIds.SetSpoilers:
                case ButtonIds.ToggleSpoilersArmed:
                    return "Control Surfaces";

                case ButtonIds.ClearScratchpad:
                case ButtonIds.Scratchpad0:
                case ButtonIds.Scratchpad1:
                case ButtonIds.Scratchpad2:
                case ButtonIds.Scratchpad3:
                case ButtonIds.Scratchpad4:
                case ButtonIds.Scratchpad5:
                case ButtonIds.Scratchpad6:
                case ButtonIds.Scratchpad7:
                case ButtonIds.Scratchpad8:
                case ButtonIds.Scratchpad9:
                case ButtonIds.ScratchpadDecimalPoint:
                case ButtonIds.ScratchpadSign:
                    return "Scratchpad";

                // Any member not listed above, such as SetCowlFlaps, and any value outside the
                // defined members land here.
                default:
                    return "Miscellaneous";
            }
        }

        /// <summary>
        /// True for the listed setters that take a typed value: altimeter settings, autopilot
        /// targets, COM and NAV frequencies, OBS courses and the transponder code. Every other
        /// button returns false.
        /// </summary>
        public static bool RequiresScratchpad(this ButtonIds buttonId)
        {
            switch (buttonId)
            {
                case ButtonIds.SetAltimeterInHg:
                case ButtonIds.SetAltimeterMb:
                case ButtonIds.SetAutopilotHeading:
                case ButtonIds.SetAutopilotVerticalSpeed:
                case ButtonIds.SetAutopilotAirspeed:
                case ButtonIds.SetAutopilotMach:
                case ButtonIds.SetAutopilotAltitude:
                case ButtonIds.SetCom1ActiveFrequency:
                case ButtonIds.SetCom1StandbyFrequency:
                case ButtonIds.SetCom2ActiveFrequency:
                case ButtonIds.SetCom2StandbyFrequency:
                case ButtonIds.SetNav1ActiveFrequency:
                case ButtonIds.SetNav1StandbyFrequency:
                case ButtonIds.SetObsCourse1:
                case ButtonIds.SetNav2ActiveFrequency:
                case ButtonIds.SetNav2StandbyFrequency:
                case ButtonIds.SetObsCourse2:
                case ButtonIds.SetTransponderCode:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the buttons from RequiresScratchpad plus six more that are reported as using the
        /// scratchpad without requiring it: cowl flaps, spoilers and the four multifunction radio
        /// buttons.
        /// </summary>
        public static bool UsesScratchpad(this ButtonIds buttonId)
        {
            // Deferring to the required list keeps the two methods consistent, so a button added
            // there is reported here too without a second case.
            if (buttonId.RequiresScratchpad())
            {
                return true;
            }

            switch (buttonId)
            {
                case ButtonIds.SetCowlFlaps:
                case ButtonIds.SetSpoilers:
                case ButtonIds.Com1Multifunction:
                case ButtonIds.Com2Multifunction:
                case ButtonIds.Nav1Multifunction:
                case ButtonIds.Nav2Multifunction:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a display label. Four buttons get hand-written labels, and every other label is
        /// derived from the enum member's name.
        /// </summary>
        public static string GetFormattedName(this ButtonIds buttonId)
        {
            // The generic rule would give these the wrong text. For example, ToggleNavLights would
            // become 'Toggle NAV Lights', ToggleToga would become 'Toggle Toga', and
            // SetAltimeterInHg would become 'Set Altimeter In Hg'.
            switch (buttonId)
            {
                case ButtonIds.SetAltimeterInHg:
                    return "Set Altimeter (Inches Mercury)";
                case ButtonIds.SetAltimeterMb:
                    return "Set Altimeter (Millibars)";
                case ButtonIds.ToggleNavLights:
                    return "Toggle Nav Lights";
                case ButtonIds.ToggleToga:
                    return "Toggle TO/GA";
            }

            // The pattern puts a space before each capital or digit that is not at a word
            // boundary, so SwapCom1Frequencies becomes 'Swap Com 1 Frequencies'. The replacements
            // then upper-case an abbreviation only when a space follows it, giving 'Swap COM 1
            // Frequencies'. Likewise, ToggleDmeBetweenNav1And2 ends as 'Toggle DME Between NAV 1
            // And 2'.
            return Regex.Replace(buttonId.ToString(), "(\\B[A-Z0-9])", " $1")
                .Replace("Nav ", "NAV ")
                .Replace("Com ", "COM ")
                .Replace("Obs ", "OBS ")
                .Replace("Gps ", "GPS ")
                .Replace("Dme ", "DME ");
        }
    }
}

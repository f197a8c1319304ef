using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using BelnoBex.FlightSimulation.FsKeypad.Layouts;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Controls
{
    /// <summary>
    /// Class used to create buttons for the keypad with the correct content.
    /// </summary>
    public static class ButtonFactory
    {
        /// <summary>
        /// Creates a button having the specified identifier and colors appropriate for a full-sized
        /// keypad. A button with no text corresponds to an invisible spacer row or column in the
        /// keypad layout. Non-blank buttons get a rounded border and content based on the identifier.
        /// </summary>
        /// <param name="buttonId">
        /// The identifier for the button.
        /// </param>
        /// <returns>
        /// The button.
        /// </returns>
        public static KeypadButton Create(ButtonIds buttonId)
        {
            // Blank spacer buttons still get the shared border, margin and padding, so they take
            // up the same cell size as real buttons in the layout grid.
            KeypadButton button = new()
            {
                ButtonId = buttonId,
                CornerRadius = KeypadButton.DefaultCornerRadius,
                BorderBrush = KeypadButton.DefaultBorderBrush,
                BorderThickness = KeypadButton.DefaultBorderThickness,
                Margin = KeypadButton.ButtonMargin,
                Padding = KeypadButton.ButtonPadding,
                AllowDrop = true
            };

            // ButtonIds.Placeholder is handled here, so it never reaches the switch in
            // CreateContent, which would throw for it.
            if (buttonId == ButtonIds.Placeholder)
            {
                // The window background makes the spacer blend into the panel. FindResource throws
                // if the key is missing from the application resources, and Application.Current
                // must already exist.
                button.Background = (Brush)Application.Current.FindResource("WindowBackgroundBrush");
            }
            else
            {
                button.Background = (Brush)Application.Current.FindResource("ButtonBackgroundBrush");
                // Only real buttons get the hand cursor and content; spacers stay empty and inert.
                button.Cursor = Cursors.Hand;
                button.Child = CreateContent(buttonId);
            }

            return button;
        }

        /// <summary>
        /// Creates the content for a button having the specified identifier using text and other
        /// user interface element defined in this class.
        /// </summary>
        /// <param name="buttonId">
        /// The identifier for the button.
        /// </param>
        /// <returns>
        /// The content for the button.
        /// </returns>
        private static UIElement CreateContent(ButtonIds buttonId)
        {
            // Each case pairs an identifier with a binding path. The path must match a property
            // name on the inherited DataContext exactly. A misspelled path does not throw; the
            // line simply stays blank or the lamp stays unbound.
            switch (buttonId)
            {
                // Engine
                case ButtonIds.EngineAutoStart:
                    return CreateWithStaticText("Engine", "Auto", "Start");

                case ButtonIds.EngineAutoShutdown:
                    return CreateWithStaticText("Engine", "Auto", "Shutdown");

                // Altimeter
                case ButtonIds.SyncAltimeterSetting:
                    return CreateWithStaticText("Sync", "Altimeter", "Setting");

                case ButtonIds.SetAltimeterInHg:
                    return CreateWithBoundValue("AltimeterSettingInHg", "Altimeter", "Inches Hg", ValueFormat.AltimeterSettingInHg);

                case ButtonIds.SetAltimeterMb:
                    return CreateWithBoundValue("AltimeterSettingMb", "Altimeter", "Millibars", ValueFormat.AltimeterSettingMb);

                // Heading gyro
                case ButtonIds.SyncHeadingGyro:
                    return CreateWithStaticText("Sync", "Heading", "Gyro");

                // Control surfaces
                case ButtonIds.SetFlapsUp:
                    return CreateWithStaticText("Flaps", "Up");

                case ButtonIds.SetFlapsFull:
                    return CreateWithStaticText("Flaps", "Full");

                case ButtonIds.RaiseFlapsOneNotch:
                    // Raise and extend both show the same flaps position; only the "-" or "+"
                    // label tells them apart.
                    return CreateWithBoundValue("FlapsPosition", "Flaps", "-", ValueFormat.Percentage);

                case ButtonIds.ExtendFlapsOneNotch:
                    return CreateWithBoundValue("FlapsPosition", "Flaps", "+", ValueFormat.Percentage);

                case ButtonIds.SetCowlFlaps:
                    // An empty second label produces the two-line layout, with the value over the
                    // name.
                    return CreateWithBoundValue("CowlFlapsPosition", "Cowl Flaps", "", ValueFormat.Percentage);

                case ButtonIds.SetSpoilers:
                    return CreateWithBoundValue("SpoilersPosition", "Spoilers", "", ValueFormat.Percentage);

                case ButtonIds.ToggleSpoilersArmed:
                    return CreateWithLed("SpoilersArmed", "Spoilers", "Armed");

                // Lights
                case ButtonIds.AllLightsOn:
                    return CreateWithStaticText("All", "Lights", "On");

                case ButtonIds.AllLightsOff:
                    return CreateWithStaticText("All", "Lights", "Off");

                case ButtonIds.ToggleAllLights:
                    return CreateWithStaticText("Toggle", "All", "Lights");

                case ButtonIds.ToggleLandingLights:
                    return CreateWithLed("LandingLightsOn", "Landing", "Lights");

                case ButtonIds.ToggleStrobeLights:
                    return CreateWithLed("StrobeLightsOn", "Strobe", "Lights");

                case ButtonIds.TogglePanelLights:
                    return CreateWithLed("PanelLightsOn", "Panel", "Lights");

                case ButtonIds.ToggleBeaconLights:
                    return CreateWithLed("BeaconLightsOn", "Beacon", "Lights");

                case ButtonIds.ToggleTaxiLights:
                    return CreateWithLed("TaxiLightsOn", "Taxi", "Lights");

                case ButtonIds.ToggleLogoLights:
                    return CreateWithLed("LogoLightsOn", "Logo", "Lights");

                case ButtonIds.ToggleRecognitionLights:
                    return CreateWithLed("RecognitionLightsOn", "Recog", "Lights");

                case ButtonIds.ToggleWingLights:
                    return CreateWithLed("WingLightsOn", "Wing", "Lights");

                case ButtonIds.ToggleNavLights:
                    return CreateWithLed("NavLightsOn", "Nav", "Lights");

                case ButtonIds.ToggleCabinLights:
                    return CreateWithLed("CabinLightsOn", "Cabin", "Lights");

                case ButtonIds.ToggleGeneralLights:
                    return CreateWithLed("GeneralLightsOn", "General", "Lights");

                // System controls
                case ButtonIds.ToggleLandingGear:
                    return CreateWithLed("GearHandlePosition", "Landing", "Gear");

                case ButtonIds.ToggleParkingBrake:
                    return CreateWithLed("ParkingBrakeSet", "Parking", "Brake");

                case ButtonIds.TogglePitotHeat:
                    return CreateWithLed("PitotHeatOn", "Pitot", "Heat");

                case ButtonIds.ToggleNoSmokingSigns:
                    return CreateWithLed("NoSmokingSignOn", "No Smoking", "Signs");

                case ButtonIds.ToggleSeatbeltSigns:
                    return CreateWithLed("SeatbeltSignOn", "Seatbelt", "Signs");

                // Simulation controls
                case ButtonIds.TogglePause:
                    // With no second label this lamp button uses the two-line layout.
                    return CreateWithLed("IsPaused", "Paused");

                // Autopilot modes
                case ButtonIds.ToggleAutopilot:
                    return CreateWithLed("AutopilotOn", "Autopilot");

                case ButtonIds.ToggleAutothrottleArm:
                    return CreateWithLed("AutothrottleArmed", "Autothrottle", "Armed");

                case ButtonIds.ToggleFlightDirector:
                    return CreateWithLed("FlightDirectorOn", "Flight", "Director");

                case ButtonIds.ToggleToga:
                    return CreateWithLed("TogaEngaged", "TO/GA", "Engaged");

                case ButtonIds.ToggleYawDamper:
                    return CreateWithLed("YawDamperOn", "Yaw", "Damper");

                case ButtonIds.ToggleHeadingHold:
                    return CreateWithLed("HeadingHoldOn", "Heading", "Hold");

                case ButtonIds.ToggleAltitudeHold:
                    return CreateWithLed("AltitudeHoldOn", "Altitude", "Hold");

                case ButtonIds.ToggleAirspeedHold:
                    return CreateWithLed("AirspeedHoldOn", "Airspeed", "Hold");

                case ButtonIds.ToggleMachHold:
                    return CreateWithLed("MachHoldOn", "Mach", "Hold");

                case ButtonIds.ToggleAttitudeHold:
                    return CreateWithLed("AttitudeHoldOn", "Attitude", "Hold");

                case ButtonIds.ToggleLocalizerHold:
                    return CreateWithLed("LocalizerHoldOn", "Localizer", "Hold");

                case ButtonIds.ToggleApproachHold:
                    return CreateWithLed("ApproachHoldOn", "Approach", "Hold");

                case ButtonIds.ToggleWingLeveler:
                    return CreateWithLed("WingLevelerOn", "Wing", "Leveler");

                case ButtonIds.ToggleBackCourseHold:
                    return CreateWithLed("BackcourseHoldOn", "Backcourse", "Hold");

                case ButtonIds.ToggleNav1Hold:
                    return CreateWithLed("Nav1HoldOn", "NAV1", "Hold");

                // Autopilot settings
                case ButtonIds.SetAutopilotHeading:
                    return CreateWithBoundValue("HeadingHoldSetting", "Autopilot", "Heading", ValueFormat.Heading);

                case ButtonIds.SetAutopilotVerticalSpeed:
                    return CreateWithBoundValue("VerticalSpeedHoldSetting", "Autopilot", "V/S", ValueFormat.VerticalSpeed);

                case ButtonIds.SetAutopilotAirspeed:
                    return CreateWithBoundValue("AirspeedHoldSetting", "Autopilot", "IAS", ValueFormat.Airspeed);

                case ButtonIds.SetAutopilotMach:
                    return CreateWithBoundValue("MachHoldSetting", "Autopilot", "Mach", ValueFormat.MachNumber);

                case ButtonIds.SetAutopilotAltitude:
                    return CreateWithBoundValue("AltitudeHoldSetting", "Autopilot", "Altitude", ValueFormat.Altitude);

                // Communications
                case ButtonIds.Com1Multifunction:
                    // Two bound values always produce three rows, with the active frequency on
                    // top, the label in the middle and the standby frequency at the bottom.
                    return CreateWithTwoBoundValues("Com1ActiveFrequency", "Com1StandbyFrequency", "COM 1", ValueFormat.VhfFrequency, ValueFormat.VhfFrequency);

                case ButtonIds.SetCom1ActiveFrequency:
                    return CreateWithBoundValue("Com1ActiveFrequency", "COM 1", "Active", ValueFormat.VhfFrequency);

                case ButtonIds.SetCom1StandbyFrequency:
                    return CreateWithBoundValue("Com1StandbyFrequency", "COM 1", "Standby", ValueFormat.VhfFrequency);

                case ButtonIds.SwapCom1Frequencies:
                    return CreateWithStaticText("COM 1", "<->");

                case ButtonIds.Com1TransmitSelect:
                    return CreateWithLed("Com1Transmit", "COM 1", "TX");

                case ButtonIds.Com2Multifunction:
                    return CreateWithTwoBoundValues("Com2ActiveFrequency", "Com2StandbyFrequency", "COM 2", ValueFormat.VhfFrequency, ValueFormat.VhfFrequency);

                case ButtonIds.SetCom2ActiveFrequency:
                    return CreateWithBoundValue("Com2ActiveFrequency", "COM 2", "Active", ValueFormat.VhfFrequency);

                case ButtonIds.SetCom2StandbyFrequency:
                    return CreateWithBoundValue("Com2StandbyFrequency", "COM 2", "Standby", ValueFormat.VhfFrequency);

                case ButtonIds.SwapCom2Frequencies:
                    return CreateWithStaticText("COM 2", "<->");

                case ButtonIds.Com2TransmitSelect:
                    return CreateWithLed("Com2Transmit", "COM 2", "TX");

                case ButtonIds.ToggleComReceiveBoth:
                    return CreateWithLed("ComReceiveAll", "COM", "RX Both");

                // Navigation radios
                case ButtonIds.Nav1Multifunction:
                    return CreateWithTwoBoundValues("Nav1ActiveFrequency", "Nav1StandbyFrequency", "NAV 1", ValueFormat.VhfFrequency, ValueFormat.VhfFrequency);

                case ButtonIds.SetNav1ActiveFrequency:
                    return CreateWithBoundValue("Nav1ActiveFrequency", "NAV 1", "Active", ValueFormat.VhfFrequency);

                case ButtonIds.SetNav1StandbyFrequency:
                    return CreateWithBoundValue("Nav1StandbyFrequency", "NAV 1", "Standby", ValueFormat.VhfFrequency);

                case ButtonIds.SwapNav1Frequencies:
                    return CreateWithStaticText("NAV 1", "<->");

                case ButtonIds.SetObsCourse1:
                    return CreateWithBoundValue("Nav1ObsCourse", "NAV 1", "OBS", ValueFormat.Heading);

                case ButtonIds.Nav2Multifunction:
                    return CreateWithTwoBoundValues("Nav2ActiveFrequency", "Nav2StandbyFrequency", "NAV 2", ValueFormat.VhfFrequency, ValueFormat.VhfFrequency);

                case ButtonIds.SetNav2ActiveFrequency:
                    return CreateWithBoundValue("Nav2ActiveFrequency", "NAV 2", "Active", ValueFormat.VhfFrequency);

                case ButtonIds.SetNav2StandbyFrequency:
                    return CreateWithBoundValue("Nav2StandbyFrequency", "NAV 2", "Standby", ValueFormat.VhfFrequency);

                case ButtonIds.SwapNav2Frequencies:
                    return CreateWithStaticText("NAV 2", "<->");

                case ButtonIds.SetObsCourse2:
                    return CreateWithBoundValue("Nav2ObsCourse", "NAV 2", "OBS", ValueFormat.Heading);

                case ButtonIds.ToggleDmeBetweenNav1And2:
                    // The DME source value is shown through DmeSourceConverter, so for example a
                    // value of 1 reads "NAV 1".
                    return CreateWithBoundValue("SelectedDme", "DME", "Source", ValueFormat.DmeSelection);

                case ButtonIds.ToggleGpsDrivesNav1:
                    return CreateWithLed("GpsDrivesNav1", "GPS", "NAV");

                // Transponder
                case ButtonIds.SetTransponderCode:
                    return CreateWithBoundValue("TransponderCode", "Transponder", "Code", ValueFormat.TransponderCode);

                case ButtonIds.ToggleTransponderOn:
                    return CreateWithLed("TransponderOn", "Transponder", "On");

                case ButtonIds.ToggleTransponderModeC:
                    return CreateWithLed("TransponderModeC", "Mode C");

                case ButtonIds.TransponderIdent:
                    return CreateWithLed("TransponderIdent", "Ident");

                // Scratchpad buttons
                case ButtonIds.ClearScratchpad:
                    // The clear button builds its own grid because it binds to the scratchpad text
                    // rather than to a simulator value.
                    return CreateScratchpadClear();

                case ButtonIds.Scratchpad0:
                    return CreateScratchpadButton("0");

                case ButtonIds.Scratchpad1:
                    return CreateScratchpadButton("1");

                case ButtonIds.Scratchpad2:
                    return CreateScratchpadButton("2");

                case ButtonIds.Scratchpad3:
                    return CreateScratchpadButton("3");

                case ButtonIds.Scratchpad4:
                    return CreateScratchpadButton("4");

                case ButtonIds.Scratchpad5:
                    return CreateScratchpadButton("5");

                case ButtonIds.Scratchpad6:
                    return CreateScratchpadButton("6");

                case ButtonIds.Scratchpad7:
                    return CreateScratchpadButton("7");

                case ButtonIds.Scratchpad8:
                    return CreateScratchpadButton("8");

                case ButtonIds.Scratchpad9:
                    return CreateScratchpadButton("9");

                case ButtonIds.ScratchpadDecimalPoint:
                    return CreateScratchpadButton(".");

                case ButtonIds.ScratchpadSign:
                    // The sign key uses the same plain-label content as the digits; only its
                    // identifier gives it a different meaning.
                    return CreateScratchpadButton("+/-");

                default:
                    // Any identifier without a case lands here, so adding a ButtonIds member
                    // without a case makes Create throw when that button is built.
                    throw new NotImplementedException($"Button identifier {buttonId} is not yet implemented.");
            }
        }

        /// <summary>
        /// Creates button content having a grid on two
        /// or three rows and static text in the lines
        /// for the grid.
        /// </summary>
        /// <param name="line1Text">
        /// The text for the first line.
        /// </param>
        /// <param name="line2Text">
        /// The text for the second line.
        /// </param>
        /// <param name="line3Text">
        /// The text for the third line. If it is empty,
        /// no text is displayed and there will be two
        /// rows in the grid. Otherwise, there will be
        /// three rows.
        /// </param>
        /// <returns>
        /// The button content.
        /// </returns>
        private static UIElement CreateWithStaticText(string line1Text, string line2Text, string line3Text = "")
        {
            // An empty or null third line drops to the two-line layout instead of leaving an empty
            // third row.
            return AssembleContent(
                CreateStaticTextLine(line1Text),
                CreateStaticTextLine(line2Text),
                string.IsNullOrEmpty(line3Text) ? null : CreateStaticTextLine(line3Text));
        }

        /// <summary>
        /// Creates button content having a grid on two
        /// or three rows and having text bound to a
        /// named value, a static text line, and another
        /// static text line or none as contents for the
        /// button.
        /// </summary>
        /// <param name="valueName">
        /// The name of the value to which to bind.
        /// </param>
        /// <param name="line1Text">
        /// The text for the first line.
        /// </param>
        /// <param name="line2Text">
        /// The text for the second line. If this is empty,
        /// the third line is not displayed.
        /// </param>
        /// <param name="valueFormat">
        /// The format for the value.
        /// </param>
        /// <returns>
        /// The button content.
        /// </returns>
        private static UIElement CreateWithBoundValue(string valueName, string line1Text, string line2Text = "", ValueFormat valueFormat = ValueFormat.None)
        {
            // The bound value goes on the first line, so it appears above the static labels.
            return AssembleContent(
                CreateValueLine(valueName, valueFormat),
                CreateStaticTextLine(line1Text),
                string.IsNullOrEmpty(line2Text) ? null : CreateStaticTextLine(line2Text));
        }

        /// <summary>
        /// Creates button content having a grid on three
        /// lines with two bound values and some static text
        /// in them.
        /// </summary>
        /// <param name="value1Name">
        /// The name of the first value.
        /// </param>
        /// <param name="value2Name">
        /// The name of the second value.
        /// </param>
        /// <param name="label">
        /// The label between the values.
        /// </param>
        /// <param name="value1Format">
        /// The format of the first value.
        /// </param>
        /// <param name="value2Format">
        /// The format of the second value.
        /// </param>
        /// <returns>
        /// The button content.
        /// </returns>
        private static UIElement CreateWithTwoBoundValues(string value1Name, string value2Name, string label, ValueFormat value1Format = ValueFormat.None, ValueFormat value2Format = ValueFormat.None)
        {
            // The third element is never null here, so this content always uses three equal rows.
            return AssembleContent(
                CreateValueLine(value1Name, value1Format),
                CreateStaticTextLine(label),
                CreateValueLine(value2Name, value2Format));
        }

        /// <summary>
        /// Creates button content having a grid on two
        /// or three rows and having a LED bound to a named
        /// value and some static text lines as contents for
        /// the button.
        /// </summary>
        /// <param name="valueName">
        /// The name of the value to which to bind.
        /// </param>
        /// <param name="line1Text">
        /// The text for the first line.
        /// </param>
        /// <param name="line2Text">
        /// The text for the second line. If this is empty,
        /// the third line is not displayed.
        /// </param>
        /// <returns>
        /// The button content.
        /// </returns>
        private static UIElement CreateWithLed(string valueName, string line1Text, string line2Text = "")
        {
            // The lamp takes the first line, above the labels.
            return AssembleContent(
                CreateLed(valueName),
                CreateStaticTextLine(line1Text),
                string.IsNullOrEmpty(line2Text) ? null : CreateStaticTextLine(line2Text));
        }

        /// <summary>
        /// Assembles button content for two or three lines.
        /// Uses a simple Grid for all cases.
        /// </summary>
        /// <param name="line1Element">
        /// The element for the first line.
        /// </param>
        /// <param name="line2Element">
        /// The element for the second element.
        /// </param>
        /// <param name="line3Element">
        /// The element for the third line (null if not applicable).
        /// </param>
        /// <returns>
        /// The UI element containing everything.
        /// </returns>
        private static UIElement AssembleContent(UIElement line1Element, UIElement line2Element, UIElement? line3Element = null)
        {
            // A null third element selects the five-row layout from CreateGrid, in which only rows
            // 1 and 3 hold content.
            bool threeRows = line3Element != null;

            Grid grid = CreateGrid(threeRows);

            // Position elements based on whether we have 3 rows
            Grid.SetRow(line1Element, threeRows ? 0 : 1);
            // In the two-line layout the first element goes to row 1, below the top spacer, not to
            // row 0.
            grid.Children.Add(line1Element);

            // In the two-line layout the second element goes to row 3, between the middle and
            // bottom spacers.
            Grid.SetRow(line2Element, threeRows ? 1 : 3);
            grid.Children.Add(line2Element);

            if (line3Element != null)
            {
                // Row 2 exists only in the three-row layout, so this is placed only when the third
                // element is present.
                Grid.SetRow(line3Element, 2);
                grid.Children.Add(line3Element);
            }

            return grid;
        }

        /// <summary>
        /// Creates a grid having two or three rows.
        /// </summary>
        /// <param name="threeRows">
        /// Creates a grid having three rows if
        /// true, two rows otherwise.
        /// </param>
        /// <returns>
        /// The grid.
        /// </returns>
        private static Grid CreateGrid(bool threeRows)
        {
            // LineMargin keeps the content slightly inset from the button border.
            Grid grid = new()
            {
                Margin = KeypadButton.LineMargin
            };

            if (threeRows)
            {
                // Three equal star rows give each line one third of the height.
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
            }
            else
            {
                // The two-line layout uses five rows: spacers at 0, 2 and 4 and content at 1 and
                // 3. The stars total 1 + 1 + 3 × 0.33333333 ≈ 3, so each content row gets about
                // one third of the height and each spacer about one ninth. Callers rely on rows 1
                // and 3 being the content rows.
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0.33333333, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0.33333333, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0.33333333, GridUnitType.Star) });
            }

            return grid;
        }

        /// <summary>
        /// Creates a static text line.
        /// </summary>
        /// <param name="text">
        /// The text to display.
        /// </param>
        /// <returns>
        /// The text in a Viewbox.
        /// </returns>
        private static UIElement CreateStaticTextLine(string text)
        {
            // The Viewbox scales the text to fit its row, so long labels shrink rather than clip.
            TextBlock textBlock = new()
            {
                Text = text
            };

            Viewbox viewbox = new()
            {
                Child = textBlock,
            };

            return viewbox;
        }

        /// <summary>
        /// Creates a text line having a value bound to text.
        /// The value is formatted with a string format or a
        /// converter chosen by the value format.
        /// </summary>
        /// <param name="valueName">
        /// The name of the value to which to bind.
        /// </param>
        /// <param name="valueFormat">
        /// The format for the text.
        /// </param>
        /// <returns>
        /// The text in a Viewbox.
        /// </returns>
        private static UIElement CreateValueLine(string valueName, ValueFormat valueFormat)
        {
            // Values use a distinct colour so they stand apart from the static labels.
            TextBlock textBlock = new()
            {
                Foreground = KeypadButton.ValueBrush
            };

            // The path is resolved against the inherited DataContext.
            Binding binding = new(valueName);

            // A format with no case, such as ValueFormat.None, leaves both the converter and
            // StringFormat unset, so the value's default text is shown.
            switch (valueFormat)
            {
                case ValueFormat.VhfFrequency:
                    // A converter is used here rather than a format string. Where a converter is
                    // set, WPF applies StringFormat to the converter's result.
                    binding.Converter = KeypadButton.VhfFrequencyConverter;
                    break;

                case ValueFormat.AltimeterSettingInHg:
                    // For example, 29.92 shows as "29.92" and 9.5 shows as "09.50".
                    binding.StringFormat = "00.00";
                    break;

                case ValueFormat.AltimeterSettingMb:
                    // For example, 998 shows as "0998.0", padded to four integer digits.
                    binding.StringFormat = "0000.0";
                    break;

                case ValueFormat.Heading:
                    // For example, a heading of 5 shows as "005".
                    binding.StringFormat = "000";
                    break;

                case ValueFormat.VerticalSpeed:
                    // The two sections force an explicit sign. For example, 500 shows as "+500"
                    // and -300 as "-300". Zero uses the first section and shows "+0".
                    binding.StringFormat = "+0;-0";
                    break;

                case ValueFormat.Airspeed:
                    // The "n0" format adds group separators with no decimals. Binding formats use
                    // the element's Language, which defaults to en-US, so 12500 shows as "12,500".
                    binding.StringFormat = "n0";
                    break;

                case ValueFormat.MachNumber:
                    // For example, 0.8 shows as "0.80".
                    binding.StringFormat = "0.00";
                    break;

                case ValueFormat.Altitude:
                    binding.StringFormat = "n0";
                    break;

                case ValueFormat.TransponderCode:
                    // Leading zeros are kept, so 700 shows as "0700".
                    binding.StringFormat = "0000";
                    break;

                case ValueFormat.DmeSelection:
                    binding.Converter = KeypadButton.DmeSourceConverter;
                    break;

                case ValueFormat.Percentage:
                    binding.Converter = KeypadButton.PercentageConverter;
                    break;
            }

            textBlock.SetBinding(TextBlock.TextProperty, binding);

            Viewbox viewbox = new()
            {
                Child = textBlock,
            };

            return viewbox;
        }

        /// <summary>
        /// Creates a "LED" that is lit if a value is true
        /// and dark otherwise.
        /// </summary>
        /// <param name="valueName">
        /// The name of the value to which to bind.
        /// </param>
        /// <returns>
        /// The "LED."
        /// </returns>
        private static UIElement CreateLed(string valueName)
        {
            // The fixed 20×10 size is only the shape's proportion; the Viewbox scales it to fit
            // the row.
            Rectangle led = new()
            {
                Width = 20,
                Height = 10,
                Fill = KeypadButton.LedOffBrush,
                Margin = KeypadButton.LedMargin,
                Stroke = Brushes.Black
            };

            // This binding replaces the Fill set above. The converter maps true to the on brush
            // and false to the off brush.
            led.SetBinding(Rectangle.FillProperty, new Binding(valueName)
            {
                Converter = KeypadButton.LedBrushConverter
            });

            Viewbox viewbox = new()
            {
                Child = led
            };

            return viewbox;
        }

        /// <summary>
        /// Creates content for a scratchpad button having the specified label.
        /// </summary>
        /// <param name="label">
        /// The label for the button.
        /// </param>
        /// <returns>
        /// The button.
        /// </returns>
        private static UIElement CreateScratchpadButton(string label)
        {
            // The margin keeps a single digit from being scaled up to fill the whole button by the
            // Viewbox.
            TextBlock textBlock = new()
            {
                Text = label,
                Margin = KeypadButton.ScratchpadCharacterMargin
            };

            Viewbox viewbox = new()
            {
                Child = textBlock,
            };

            return viewbox;
        }

        /// <summary>
        /// Creates content for a "clear scratchpad" button. This corresponds
        /// to a text block bound to the scratchpad value on the second row
        /// of a grid having two rows, and static text on the bottom row.
        /// </summary>
        /// <returns>
        /// The UI element for the scratchpad clear button.
        /// </returns>
        private static UIElement CreateScratchpadClear()
        {
            // This uses the five-row layout, so the scratchpad text goes in content row 1 and
            // "Clear" in content row 3.
            Grid grid = CreateGrid(false);

            TextBlock textBlock = new()
            {
                Foreground = KeypadButton.ScratchpadBrush
            };

            // The binding is to the "Scratchpad" property of the DataContext, so the typed entry
            // shows live on the clear key.
            textBlock.SetBinding(TextBlock.TextProperty, new Binding("Scratchpad"));

            Viewbox viewbox = new()
            {
                Child = textBlock,
            };

            Grid.SetRow(viewbox, 1);
            grid.Children.Add(viewbox);

            UIElement staticText = CreateStaticTextLine("Clear");
            Grid.SetRow(staticText, 3);
            grid.Children.Add(staticText);

            return grid;
        }
    }
}

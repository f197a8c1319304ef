/*
 * Checks the ButtonIds extension methods that decide whether a button needs or can take a
 * scratchpad value, which category it belongs to, and how its enum name becomes display text. Each
 * theory pairs enum values with expected results, so a new case is one more InlineData row.
 */
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using Xunit;

namespace BelnoBex.FlightSimulation.FsKeypad.Tests
{
    public class ButtonIdentifiersExtensionsTests
    {
        /// <summary>
        /// The rows show that requiring a scratchpad implies using one: Com1Multifunction may use a
        /// value without needing it, and Scratchpad5 does neither.
        /// </summary>
        [Theory]
        [InlineData(ButtonIds.SetCom1StandbyFrequency, true, true)]
        [InlineData(ButtonIds.Com1Multifunction, false, true)]
        [InlineData(ButtonIds.Scratchpad5, false, false)]
        public void ScratchpadRulesSeparateRequiredFromOptionalValues(ButtonIds buttonId, bool requires, bool uses)
        {
            Assert.Equal(requires, buttonId.RequiresScratchpad());
            Assert.Equal(uses, buttonId.UsesScratchpad());
        }

        [Theory]
        [InlineData(ButtonIds.TransponderIdent, "Transponder")]
        [InlineData(ButtonIds.EngineAutoStart, "Miscellaneous")]
        public void GetCategoryFallsBackToMiscellaneous(ButtonIds buttonId, string category)
        {
            Assert.Equal(category, buttonId.GetCategory());
        }

        /// <summary>
        /// Each row expects the name split at capitals and digits, with Com, Dme, Gps, Nav and Obs
        /// upper-cased, so ToggleGpsDrivesNav1 gives "Toggle GPS Drives NAV 1".
        /// </summary>
        [Theory]
        [InlineData(ButtonIds.ToggleNavLights, "Toggle Nav Lights")]
        [InlineData(ButtonIds.SetCom1ActiveFrequency, "Set COM 1 Active Frequency")]
        [InlineData(ButtonIds.ToggleDmeBetweenNav1And2, "Toggle DME Between NAV 1 And 2")]
        [InlineData(ButtonIds.ToggleGpsDrivesNav1, "Toggle GPS Drives NAV 1")]
        [InlineData(ButtonIds.SetObsCourse1, "Set OBS Course 1")]
        public void GetFormattedNameSplitsWordsAndCapitalisesAbbreviations(ButtonIds buttonId, string name)
        {
            Assert.Equal(name, buttonId.GetFormattedName());
        }
    }
}

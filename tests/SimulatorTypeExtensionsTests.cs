/*
 * Checks that FromVersion turns a simulator's reported version into a SimulatorType, covering each
 * known simulator and an unknown major version.
 */
using System;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using Xunit;

namespace BelnoBex.FlightSimulation.FsKeypad.Tests
{
    public class SimulatorTypeExtensionsTests
    {
        /// <summary>
        /// The first two cases sit either side of build 62000, where the expected type changes from
        /// Fsx to FsxSe; major version 12 is expected to give None.
        /// </summary>
        [Theory]
        [InlineData("10.0.61999.0", SimulatorType.Fsx)]
        [InlineData("10.0.62000.0", SimulatorType.FsxSe)]
        [InlineData("4.5.14.0", SimulatorType.Prepar3dV4)]
        [InlineData("11.0.282174.999", SimulatorType.Msfs)]
        [InlineData("12.0.0.0", SimulatorType.None)]
        public void FromVersionPicksTheSimulator(string version, SimulatorType expected)
        {
            Assert.Equal(expected, SimulatorType.None.FromVersion(new Version(version)));
        }
    }
}

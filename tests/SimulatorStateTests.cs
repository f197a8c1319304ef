/*
 * Checks that SimulatorState stays in step with the DataRequests enum and raises change
 * notifications. Reflection ties each request that is not sim-specific to a DataDefinitions member
 * and a SimulatorState property of the same name, so renaming one without the others fails here.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using Xunit;

namespace BelnoBex.FlightSimulation.FsKeypad.Tests
{
    public class SimulatorStateTests
    {
        [Fact]
        public void EachCommonRequestHasADefinitionAndAStatePropertyOfItsName()
        {
            var common = Enum.GetValues<DataRequests>().Where(r => !r.IsSimSpecific()).ToList();

            // Both transponder requests must be marked sim-specific, so they are not held to the
            // shared naming rule.
            Assert.DoesNotContain(DataRequests.TransponderState, common);
            Assert.DoesNotContain(DataRequests.SquawkBoxTransponderMode, common);
            foreach (var request in common)
            {
                Assert.True(Enum.IsDefined(typeof(DataDefinitions), request.ToString()), $"DataDefinitions.{request}");
                Assert.NotNull(typeof(SimulatorState).GetProperty(request.ToString()));
            }
        }

        [Fact]
        public void SettingAValueNotifiesBindings()
        {
            var state = new SimulatorState();
            string changed = null;
            ((INotifyPropertyChanged)state).PropertyChanged += (s, e) => changed = e.PropertyName;

            state.Com1ActiveFrequency = 122800;

            Assert.Equal(nameof(SimulatorState.Com1ActiveFrequency), changed);
        }
    }
}

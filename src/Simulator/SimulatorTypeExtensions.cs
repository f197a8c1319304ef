/*
 * Maps a simulator's reported version to a SimulatorType. The result depends only on the version's
 * major number and, for major 10, its build; any unlisted major gives None.
 */
using System;

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

public static class SimulatorTypeExtensions
{
    public static SimulatorType FromVersion(this SimulatorType simulatorType, Version version)
    {
        // Arms are tried in order, so the build-guarded 10 arm must come first: 10.0.61000 gives
        // Fsx, while 10.0.62000 fails the guard and gives FsxSe.
        return version.Major switch
        {
            10 when version.Build < 62000 => SimulatorType.Fsx,
            10 => SimulatorType.FsxSe,
            1 => SimulatorType.Prepar3d,
            2 => SimulatorType.Prepar3dV2,
            3 => SimulatorType.Prepar3dV3,
            4 => SimulatorType.Prepar3dV4,
            5 => SimulatorType.Prepar3dV5,
            11 => SimulatorType.Msfs,
            _ => SimulatorType.None
        };
    }
}

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator
{
    /// <summary>
    /// Defines the simulator type
    /// </summary>
    public enum SimulatorType
    {
        /// <summary>
        /// Default value of the enum, so an unset simulator type reads as None.
        /// </summary>
        None,
        Fsx,
        FsxSe,
        Prepar3d,
        Prepar3dV2,
        Prepar3dV3,
        Prepar3dV4,
        Prepar3dV5,
        Msfs
    }
}

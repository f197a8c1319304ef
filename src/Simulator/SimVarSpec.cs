/*
 * Immutable record of one simulator variable: its name, units and .NET type, filed under a
 * DataDefinitions id. All four values are fixed by the constructor and can only be read
 * afterwards.
 */
using System;
using Microsoft.FlightSimulator.SimConnect;

namespace BelnoBex.FlightSimulation.FsKeypad.Simulator;

public class SimVarSpec
{
    public DataDefinitions DataDefinitionId { get; }
    public string VariableName { get; }
    public string Units { get; }
    public Type DataType { get; }

    /// <summary>
    /// No argument is checked, so null names, units or types are stored as given.
    /// </summary>
    public SimVarSpec(
        DataDefinitions dataDefinitionId,
        string variableName, 
        string units, 
        Type dataType)
    {
        DataDefinitionId = dataDefinitionId;
        VariableName = variableName;
        Units = units;
        DataType = dataType;
    }
}

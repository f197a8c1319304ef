/*
 * Exception subclass whose only constructor passes its message straight to the base Exception.
 */
using System;

namespace BelnoBex.FlightSimulation.FsKeypad.Exceptions;

public class CommandValidationException : Exception
{
    public CommandValidationException(string message)
        : base(message)
    {
    }
}

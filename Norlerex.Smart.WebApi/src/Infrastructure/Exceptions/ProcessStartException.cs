/*
 * Exception with no extra members, recognised by type alone; it has constructors for no arguments,
 * a message, a message with inner exception, and protected serialization.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions;

using System;
using System.Runtime.Serialization;

[Serializable]
public class ProcessStartException : Exception
{
    public ProcessStartException()
    {
    }

    protected ProcessStartException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ProcessStartException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ProcessStartException(string message) : base(message)
    {
    }
}

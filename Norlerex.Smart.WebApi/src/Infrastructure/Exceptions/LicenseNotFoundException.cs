/*
 * Exception adding no members, distinguished only by its type; its constructors cover no
 * arguments, a message, a message with inner exception, and protected serialization under
 * Serializable.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions;

using System;
using System.Runtime.Serialization;

[Serializable]
public class LicenseNotFoundException : Exception
{
    public LicenseNotFoundException()
    {
    }

    protected LicenseNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public LicenseNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public LicenseNotFoundException(string message) : base(message)
    {
    }
}

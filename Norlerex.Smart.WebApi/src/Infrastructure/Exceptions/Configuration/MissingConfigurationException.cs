/*
 * Exception with no members of its own, told apart only by its type; it offers the parameterless,
 * message, message-with-inner-exception and protected serialization constructors, the last used
 * with the Serializable attribute.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions.Configuration;

using System;
using System.Runtime.Serialization;

[Serializable]
public class MissingConfigurationException : Exception
{
    public MissingConfigurationException()
    {
    }

    protected MissingConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public MissingConfigurationException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public MissingConfigurationException(string message) : base(message)
    {
    }
}

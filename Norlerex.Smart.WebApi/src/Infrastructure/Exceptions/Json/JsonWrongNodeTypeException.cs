/*
 * Exception that adds no members and is recognised only by its type; it has parameterless,
 * message, message-plus-inner-exception and protected serialization constructors, the last serving
 * the Serializable attribute.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions.Json;

using System;
using System.Runtime.Serialization;

[Serializable]
public class JsonWrongNodeTypeException : Exception
{
    public JsonWrongNodeTypeException()
    {
    }

    protected JsonWrongNodeTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public JsonWrongNodeTypeException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public JsonWrongNodeTypeException(string message) : base(message)
    {
    }
}

/*
 * Exception with no members of its own, identified only by its type; it provides parameterless,
 * message, message-plus-inner-exception and protected serialization constructors, the last for
 * Serializable runtime serialization.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions.Json;

using System;
using System.Runtime.Serialization;

[Serializable]
public class JsonMemberNotFoundException : Exception
{
    public JsonMemberNotFoundException()
    {
    }

    protected JsonMemberNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public JsonMemberNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public JsonMemberNotFoundException(string message) : base(message)
    {
    }
}

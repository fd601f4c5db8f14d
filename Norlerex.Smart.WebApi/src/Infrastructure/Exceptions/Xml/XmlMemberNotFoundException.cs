/*
 * Exception with no members of its own, identified only by its type; it provides parameterless,
 * message, message-plus-inner-exception and protected serialization constructors, the last for
 * Serializable runtime serialization.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions.Xml;

using System;
using System.Runtime.Serialization;

[Serializable]
public class XmlMemberNotFoundException : Exception
{
    public XmlMemberNotFoundException()
    {
    }

    protected XmlMemberNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public XmlMemberNotFoundException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public XmlMemberNotFoundException(string message) : base(message)
    {
    }
}

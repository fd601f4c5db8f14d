/*
 * Exception that adds no members and is recognised only by its type; it has parameterless,
 * message, message-plus-inner-exception and protected serialization constructors, the last serving
 * the Serializable attribute.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Exceptions.Xml;

using System;
using System.Runtime.Serialization;

[Serializable]
public class XmlWrongNodeTypeException : Exception
{
    public XmlWrongNodeTypeException()
    {
    }

    protected XmlWrongNodeTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public XmlWrongNodeTypeException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public XmlWrongNodeTypeException(string message) : base(message)
    {
    }
}

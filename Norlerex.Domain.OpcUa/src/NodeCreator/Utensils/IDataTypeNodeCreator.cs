/*
 * Returns the OPC nodes produced for a CLR type within a namespace; the second overload also takes
 * types to leave out.
 */
using System;
using System.Collections.Generic;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public interface IDataTypeNodeCreator
    {
        IEnumerable<IOpcNode> RegisterAllChildTypes(OpcNamespace opcNamespace, Type type);
        IEnumerable<IOpcNode> RegisterAllChildTypes(OpcNamespace opcNamespace, Type type, IEnumerable<Type> typesToExclude);
    }
}

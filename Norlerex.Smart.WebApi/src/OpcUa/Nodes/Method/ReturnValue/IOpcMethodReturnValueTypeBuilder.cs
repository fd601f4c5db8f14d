/*
 * Builds new OPC return value types from method parameters and collects them in TypeList.
 */
using System.Reflection;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;

public interface IOpcMethodReturnValueTypeBuilder
{
    List<Type> TypeList { get; }

    void CreateNewOpcReturnValueType(ParameterInfo parameterInfo);
}

/*
 * Lists the device types for this model, and Ast12 is the only member.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model;

public enum AstType
{
    Ast12
}

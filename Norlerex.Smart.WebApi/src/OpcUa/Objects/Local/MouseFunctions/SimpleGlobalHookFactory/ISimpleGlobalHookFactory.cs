/*
 * Factory contract that supplies a SharpHook IGlobalHook instance.
 */
using SharpHook;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.MouseFunctions.SimpleGlobalHookFactory;

public interface ISimpleGlobalHookFactory
{
    IGlobalHook GetSimpleGlobalHook();
}

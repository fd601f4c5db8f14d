using SharpHook;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.MouseFunctions.SimpleGlobalHookFactory;

/// <summary>
/// Creates a new global input hook on every call.
/// </summary>
public class SimpleGlobalHookFactory : ISimpleGlobalHookFactory
{
    public IGlobalHook GetSimpleGlobalHook() => new SimpleGlobalHook();
}

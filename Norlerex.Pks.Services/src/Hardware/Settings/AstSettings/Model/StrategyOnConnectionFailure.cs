/*
 * Single member Ignore, which is also the default value 0.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model
{
    public enum StrategyOnConnectionFailure
    {
        Ignore
    }
}

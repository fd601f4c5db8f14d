namespace Norlerex.DataExchange.View.Infrastructure.Settings
{
    /// <summary>
    /// Application-wide settings, one instance per container. The console conversion reads none.
    /// </summary>
    public class ApplicationSettings
    {
    }
}

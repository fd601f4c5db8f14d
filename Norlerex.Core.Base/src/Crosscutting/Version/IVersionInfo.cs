namespace Norlerex.Core.Base.Crosscutting.Version
{
    /// <summary>
    /// Version details a host application fills in and exposes.
    /// </summary>
    public interface IVersionInfo
    {
        string Copyright { get; set; }

        string ProductName { get; set; }

        string Version { get; set; }

        string ApplicationId { get; set; }
    }
}

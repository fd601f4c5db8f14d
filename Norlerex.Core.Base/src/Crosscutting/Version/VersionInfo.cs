/*
 * Plain holder for the product metadata in IVersionInfo. Every property is an auto-property, so
 * each value is null until it is assigned.
 */
namespace Norlerex.Core.Base.Crosscutting.Version
{
    public class VersionInfo : IVersionInfo
    {
        public string Version
        {
            get; set;
        }
        public string ProductName
        {
            get; set;
        }
        public string Copyright
        {
            get; set;
        }
        public string ApplicationId
        {
            get; set;
        }
    }
}

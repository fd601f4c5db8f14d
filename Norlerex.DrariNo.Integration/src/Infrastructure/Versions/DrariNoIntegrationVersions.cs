using System;
using System.Globalization;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.DrariNo.Integration.Properties;

namespace Norlerex.DrariNo.Integration.Infrastructure.Versions
{
    public static class DrariNoIntegrationVersions
    {
        public static IVersionInfo VersionInfo => new VersionInfo
        {
            Version = Resources.Version,
            ApplicationId = Resources.ApplicationId,
            Copyright = string.Format(CultureInfo.InvariantCulture, Resources.Copyright, DateTime.Now.Year),
            ProductName = Resources.ProductName
        };
    }
}

using System;
using System.Globalization;
using Norlerex.Core.Base.Crosscutting.Version;
using Norlerex.DataExchange.View.Properties;

namespace Norlerex.DataExchange.View.Infrastructure.Versions
{
    public static class DataExchangeVersions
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

using System;
using System.Globalization;
using Norlerex.Core.Base.Crosscutting.Version;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure
{
    public static class OperatorGuidanceVersions
    {
        public static IVersionInfo VersionInfo => new VersionInfo
        {
            Version = Properties.Resources.Version,
            ApplicationId = Properties.Resources.ApplicationId,
            Copyright = string.Format(CultureInfo.InvariantCulture, Properties.Resources.Copyright, DateTime.Now.Year),
            ProductName = Properties.Resources.ProductName
        };
    }
}

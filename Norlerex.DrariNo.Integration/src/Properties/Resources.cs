using Norlerex.Core.Base;

namespace Norlerex.DrariNo.Integration.Properties
{
    /// <summary>
    /// The program's fixed texts and its embedded files: the language table and the payload
    /// archive that is extracted.
    /// </summary>
    internal static class Resources
    {
        private const string ResourceFolder = "Norlerex.DrariNo.Integration.Properties.";

        public static string Version => "1.0.0";

        public static string ProductName => "DrariNo Integration";

        public static string ApplicationId => "DrariNoIntegration";

        public static string Copyright => "Copyright © {0} Norlerex";

        public static string LicenceFeatureId => "12";

        public static string LicenceFeatureName => "DrariNo Integration";

        public static string OrderNumber => "136310";

        public static string MailAddresseSalesDepartmentDE => "vertrieb@vendor.example";

        public static string MailAddresseSalesDepartmentGlobal => "sales@vendor.example";

        public static byte[] Language => ResourceReader.GetBytes(ResourceFolder + "Language.xlsx", typeof(Resources).Assembly);

        public static byte[] Payload => ResourceReader.GetBytes(ResourceFolder + "Payload.zip", typeof(Resources).Assembly);
    }
}

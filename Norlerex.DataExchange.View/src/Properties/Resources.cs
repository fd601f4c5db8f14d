namespace Norlerex.DataExchange.View.Properties
{
    /// <summary>
    /// Texts and embedded files of the DataExchange application.
    /// </summary>
    public class Resources
    {
        private const string ResourceFolder = "Norlerex.DataExchange.View.Resources.";

        public const string ProductName = "DataExchange";
        public const string Version = "1.0.0";
        public const string ApplicationId = "Norlerex.DataExchange";
        public const string Copyright = "© {0} Example Tools Ltd";
        public const string LicenceFeatureId = "63";
        public const string LicenceFeatureName = "DataExchange";
        public const string OrderNumber = "0";

        public static byte[] Language => Core.Base.ResourceReader.GetBytes($"{ResourceFolder}Language.csv", typeof(Resources).Assembly);
    }
}

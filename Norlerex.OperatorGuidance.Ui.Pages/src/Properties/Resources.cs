namespace Norlerex.OperatorGuidance.Ui.Properties
{
    /// <summary>
    /// The program's fixed names and its licence feature.
    /// </summary>
    internal static class Resources
    {
        public static string ProductName => "OperatorGuidance";

        public static string Version => "1.0.0";

        public static string ApplicationId => "OperatorGuidance";

        public static string Copyright => "Copyright © {0} Norlerex";

        public static int LicenceFeatureId => 11;

        public static string LicenceFeatureName => "Operator Guidance";

        public static string OrderNumber => "136320";
    }
}

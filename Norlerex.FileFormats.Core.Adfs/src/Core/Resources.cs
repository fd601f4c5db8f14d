namespace Norlerex.FileFormats.Core
{
    /// <summary>
    /// Embedded resources of the file format library (internal, as a resource class is).
    /// </summary>
    internal class Resources
    {
        private const string ResourceFolder = "Norlerex.FileFormats.Core.Resources.";

        public static byte[] FlowPushScrewImage => Norlerex.Core.Base.ResourceReader.GetBytes($"{ResourceFolder}FlowPushScrew.png", typeof(Resources).Assembly);

        public static byte[] FlowFormScrewImage => Norlerex.Core.Base.ResourceReader.GetBytes($"{ResourceFolder}FlowFormScrew.png", typeof(Resources).Assembly);

        public static byte[] Language => Norlerex.Core.Base.ResourceReader.GetBytes($"{ResourceFolder}Language.csv", typeof(Resources).Assembly);
    }

    public class AssemblyDefinitions
    {
        public byte[] Translations => Resources.Language;
    }
}

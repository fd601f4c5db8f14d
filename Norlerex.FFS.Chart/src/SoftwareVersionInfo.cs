using nCommonInterfaces;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Holds the PLC and visualisation library version texts. Both may stay null when the
    /// parameterless constructor is used.
    /// </summary>
    public class SoftwareVersionInfo
    {
        /// <summary>
        /// sps version
        /// </summary>
        public string VersionSPS { get; set; }

        /// <summary>
        /// visu lib version
        /// </summary>
        public string VersionVisu { get; set; }

        /// <summary>
        /// The parameterless constructor leaves both versions null.
        /// </summary>
        public SoftwareVersionInfo() { }

        /// <param name="versionSPS"></param>
        /// <param name="versionVisu"></param>
        public SoftwareVersionInfo(string versionSPS, string versionVisu)
        {
            this.VersionSPS = versionSPS;
            this.VersionVisu = versionVisu;
        }

    }
}

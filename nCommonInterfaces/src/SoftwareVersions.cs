/*
 * Serializable data holders: iADFSFileInfo carries metadata describing a file, its dataset, the
 * producing machine and two serial numbers, and iAdfsSoftwareVersionInfo carries two version
 * strings. Each property is a plain get/set over a backing field or auto-property, with no
 * validation or derived values, so instances are filled property by property after construction.
 */
namespace nCommonInterfaces
{
    /// <summary>
    /// Contains all information of/concerning the ADFS File
    /// </summary>
    [System.Serializable]
    public class iADFSFileInfo
    {
        private string coding = "";
        public string Coding
        {
            get { return coding; }
            set { coding = value; }
        }
        /// <summary>
        /// No initializer, so CreationDateTime reads as DateTime.MinValue until set.
        /// </summary>
        private System.DateTime creationtime;
        public System.DateTime CreationDateTime
        {
            get { return creationtime; }
            set { creationtime = value; }
        }
        
		private string datasetname = "";
        public string DatasetName
        {
            get { return datasetname; }
            set { datasetname = value; }
        }

        private string datasetnr = "";
        public string DatasetNr
        {
            get { return datasetnr; }
            set { datasetnr = value; }
        }
        
		private string filename = "";
        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        private short fileversion;
        public short FileVersion
        {
            get { return fileversion; }
            set { fileversion = value; }
        }

        private string machinename = "";
        public string MachineName
        {
            get { return machinename; }
            set { machinename = value; }
        }

        /// <summary>
        /// Starts with all bits set (0xFFFFFFFF, 4294967295) rather than zero, so an unset
        /// ProcessType differs from a ProcessType of 0.
        /// </summary>
        private uint processtype = 0xFFFFFFFF;
        public uint ProcessType
        {
            get { return processtype; }
            set { processtype = value; }
        }

        private string serialnumberHead = "";
        public string SerialNumber_Head
        {
            get { return serialnumberHead; }
            set { serialnumberHead = value; }
        }

        private string serialnumberDpu = "";
        public string SerialNumber_DPU
        {
            get { return serialnumberDpu; }
            set { serialnumberDpu = value; }
        }

        public iADFSFileInfo()
        { }
    }

    [System.Serializable]
    public class iAdfsSoftwareVersionInfo
    {
        /// <summary>
        /// No initializers here, so both versions are null until assigned, unlike the empty-string
        /// defaults in iADFSFileInfo.
        /// </summary>
        public string VersionVisu { get; set; }
        public string VersionSPS { get; set; }

        public iAdfsSoftwareVersionInfo() 
        { }
    }
}

namespace Norlerex.Pks.Services.Hardware.Internal.DeActivation.Model
{
    /// <summary>
    /// DTO for ReleaseKeyFile
    /// </summary>
    public sealed class ReleaseKeyFile
    {
        /// <summary>
        /// The file name of the ReleaseKeyFile
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// The file content of the ReleaseKeyFile
        /// </summary>
        public string FileContent { get; set; }
    }
}

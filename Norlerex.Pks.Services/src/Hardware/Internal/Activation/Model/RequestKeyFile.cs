namespace Norlerex.Pks.Services.Hardware.Internal.Activation.Model
{
    /// <summary>
    /// DTO for Request keyfile
    /// </summary>
    public sealed class RequestKeyFile
    {
        /// <summary>
        /// RequestKey file name
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// RequestKey file content
        /// </summary>
        public string FileContent { get; set; }
    }
}

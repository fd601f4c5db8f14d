namespace Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model
{
    /// <summary>
    /// Describes a release key file which is necessary in order to activate a license
    /// which is not necessary in order to do a shutdown
    /// </summary>
    public sealed class ReleaseKeyFile
    {
        /// <summary>
        /// The release key file name
        /// </summary>
        public string? FileName { get; set; }

        /// <summary>
        /// The release key file content
        /// </summary>
        public string? FileContent { get; set; }
    }
}

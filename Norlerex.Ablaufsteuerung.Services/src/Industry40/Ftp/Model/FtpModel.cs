/*
 * Describes the FTP client settings that FtpSettingsService exchanges with the server. Each
 * JsonProperty attribute fixes the JSON key to the current property name, so renaming a C#
 * property does not change the wire format. A missing FtpPort deserializes to 0.
 */
using Newtonsoft.Json;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Industry40.Ftp.Model
{
    public class FtpModel
    {
        [JsonProperty("FtpServerIp")]
        public string FtpServerIp { get; set; }


        [JsonProperty("FtpPort")]
        public int FtpPort { get; set; }


        [JsonProperty("FtpDirectory")]
        public string FtpDirectory { get; set; }


        [JsonProperty("FtpLoginName")]
        public string FtpLoginName { get; set; }


        [JsonProperty("FtpPassword")]
        public string FtpPassword { get; set; }


        [JsonProperty("FtpFileName")]
        public string FtpFileName { get; set; }


        [JsonProperty("FtpSaveFinalVal")]
        public FtpSaveFinalVal FtpSaveFinalVal { get; set; }


        [JsonProperty("FtpSaveCurve")]
        public FtpSaveCurve FtpSaveCurve { get; set; }
    }
}

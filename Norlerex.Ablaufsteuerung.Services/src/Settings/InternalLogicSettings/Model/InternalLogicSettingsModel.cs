using Newtonsoft.Json;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.InternalLogicSettings.Model
{
    /// <summary>
    ///     Class to model the internal logic settings
    /// </summary>
    public sealed class InternalLogicSettingsModel
    {
        /// <summary>
        ///     Activation of internal logic
        /// </summary>
        [JsonProperty("IntLogicActive")]
        public bool IntLogicActive { get; set; }

        /// <summary>
        ///     Selected internal logic sequence
        /// </summary>
        [JsonProperty("IntLogicSeqChoice")]
        public InternalLogicSequenceChoice IntLogicSeqChoice { get; set; }

        /// <summary>
        ///     Selected count
        /// </summary>
        [JsonProperty("IntLogicSeqNumber")]
        public int IntLogicSeqNumber { get; set; }

        /// <summary>
        ///     Defines the type of internal interface handling
        /// </summary>
        [JsonProperty("IntLogicAcknowledge")]
        public InternalLogicAcknowledge IntLogicAcknowledge { get; set; }
    }
}

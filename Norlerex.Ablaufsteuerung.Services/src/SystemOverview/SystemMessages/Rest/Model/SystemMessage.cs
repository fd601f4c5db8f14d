/*
 * One system message as exchanged in JSON, with each property bound to an explicit JSON name so
 * that renaming a property keeps the wire format. It also holds a list of attached pictures.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    using System;
    using System.Collections.Generic;

    using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

    using Newtonsoft.Json;

    [ArrayDimensions(1000)]
    public sealed class SystemMessage
    {
        /// <summary>
        /// Pictures starts as an empty list, so a message created without pictures has none rather
        /// than null.
        /// </summary>
        public SystemMessage()
        {
            Pictures = new List<Picture>();
        }

        [JsonProperty("MessageId")]
        public int? MessageId { get; set; }

        [JsonProperty("DateTime")]
        public DateTime DateTime { get; set; }

        [JsonProperty("Category")]
        public string Category { get; set; }

        [JsonProperty("Component")]
        public string Component { get; set; }

        [JsonProperty("ErrorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty("ErrorDescription")]
        public string ErrorDescription { get; set; }

        [ArrayDimensions(5)]
        public List<Picture> Pictures { get; set; }
    }
}

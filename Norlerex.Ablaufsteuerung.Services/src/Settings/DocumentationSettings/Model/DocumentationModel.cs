/*
 * Documentation settings for printing and for saving final values and graphics. Each JsonProperty
 * attribute fixes the Newtonsoft.Json field name, so renaming a C# property keeps the JSON name
 * unchanged.
 */
using System;
using Newtonsoft.Json;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings.Model
{
    public sealed class DocumentationModel
    {
        [JsonProperty("PrinterConfig")]
        public String PrinterConfig
        {
            get;
            set;
        }

        [JsonProperty("FinalValConfig")]
        public String FinalValConfig
        {
            get;
            set;
        }

        /// <summary>
        /// No range is enforced here; any Int32 is serialized as given.
        /// </summary>
        [JsonProperty("NumberOfCurves")]
        public Int32 NumberOfCurves
        {
            get;
            set;
        }

        /// <summary>
        /// Final values and graphics each pair a SaveMode with a SaveInterrupt setting.
        /// </summary>
        [JsonProperty("SaveFinalValues")]
        public SaveMode SaveFinalValues
        {
            get;
            set;
        }

        [JsonProperty("SaveFinalValuesInterrupt")]
        public SaveInterrupt SaveFinalValuesInterrupt
        {
            get;
            set;
        }

        [JsonProperty("SaveGraphics")]
        public SaveMode SaveGraphics
        {
            get;
            set;
        }

        [JsonProperty("SaveGraphicsInterrupt")]
        public SaveInterrupt SaveGraphicsInterrupt
        {
            get;
            set;
        }
    }
}

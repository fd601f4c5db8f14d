/*
 * A validation rule that ties a node's value to another node, given by TargetNode, with a message
 * key for its error text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class CrossNodeValidation
    {
        /// <summary>
        /// The rule is read and written by enum name rather than by number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CrossNodeValidationRule Rule { get; set; }

        public string TargetNode { get; set; }

        public string MessageLanguageKey { get; set; }

        public override string ToString()
        {
            return $"Rule: {Rule}; " +
                   $"TargetNode: {TargetNode}; " +
                   $"MessageLanguageKey: {MessageLanguageKey}; ";
        }
    }
}

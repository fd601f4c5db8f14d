/*
 * Describes a node's value: actual, default and formula values, unit, list flags, enum choices as
 * language keys and their translations, data type, base unit and required user level. Both choice
 * lists are created in the constructor and are get-only, so they are never null and can't be
 * swapped; code changes their contents instead, as the translation provider does with Clear and
 * AddRange. ToString shows the two list counts rather than their contents, and leaves out
 * DefaultValueLanguageKey and the list flags.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class ValueDescription
    {
        public ValueDescription()
        {
            PossibleValuesLanguageKeys = new List<string>();
            PossibleValuesTranslated = new List<string>();
        }
        public override string ToString()
        {
            return $"ActualValue: {ActualValue}; DefaultValue: {DefaultValue}; DefaultValueFormula: {DefaultValueFormula}; Unit: {Unit}; " +
                $"PossibleValuesLanguageKeys: {PossibleValuesLanguageKeys.Count}; " +
                $"PossibleValuesTranslated: {PossibleValuesTranslated.Count}; " +
                $"DataTypes: {DataType}; " + 
                $"MinUserLevel: {MinUserLevel}; " +
                $"BaseUnit: {BaseUnit}; ";
        }

        public string ActualValue { get; set; }

        public string DefaultValue { get; set; }

        public string DefaultValueLanguageKey { get; set; }

        public string DefaultValueFormula { get; set; }

        public string Unit { get; set; }

        public bool IsInputList { get; set; }

        public bool IsOutputList  { get; set; }

        public List<string> PossibleValuesLanguageKeys { get; }

        public List<string>  PossibleValuesTranslated  { get; }

        public DataTypes DataType { get; set; }

        /// <summary>
        /// BaseUnit is written and read as its enum member name, while DataType and MinUserLevel
        /// use the serializer's default enum handling.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public BaseUnit BaseUnit { get; set; }

        public UserGroup MinUserLevel { get; set; }
    }
}

/*
 * Carries the validation rules for one value: a required flag, minimum and maximum values with
 * formula and localized variants, minimum and maximum lengths, and a list of cross-node
 * validations. All bounds are strings, so any numeric comparison has to parse them first. ToString
 * lists every field except CrossNodeValidation, which has no default and may be null.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class ValidationRequirement
    {
        public override string ToString()
        {
            return $"IsRequired: {IsRequired}; " + 
                $"MinimumValue: {MinimumValue}; MinimumValueFormula: {MinimumValueFormula}; MaximumValue: {MaximumValue}; MaximumValueFormula: {MaximumValueFormula}; MinimumLength: {MinimumLength}; MaximumLength: {MaximumLength}; MinimumValueLocalized: {MinimumValueLocalized}; MaximumValueLocalized: {MaximumValueLocalized}; ";
        }
    
        public bool IsRequired { get; set; }
    
        public string MinimumValue { get; set; }
    
        public string MinimumValueFormula { get; set; }

        public string MaximumValue { get; set; }

        public string MaximumValueFormula { get; set; }

        public string MinimumLength { get; set; }

        public string MaximumLength { get; set; }

        public string MinimumValueLocalized { get; set; }

        public string MaximumValueLocalized { get; set; }

        public System.Collections.Generic.List<CrossNodeValidation> CrossNodeValidation { get; set; }
    }
}

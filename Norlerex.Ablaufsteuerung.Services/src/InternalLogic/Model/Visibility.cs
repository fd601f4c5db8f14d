/*
 * Holds a node's visibility rule: a hidden flag, a parent value that makes the node visible, and
 * that value's translation, which InternalLogicTranslationProvider fills only when the value is
 * non-null.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class Visibility
    {
        public override string ToString()
        {
            return $"IsHidden: {IsHidden}; " + 
                $"IsVisibleIfParentMatchesValue: {IsVisibleIfParentMatchesValue}; IsVisibleIfParentMatchesValueTranslated: {IsVisibleIfParentMatchesValueTranslated}; ";
        }

        public bool IsHidden { get; set; }

        public string IsVisibleIfParentMatchesValue { get; set; }

        public string IsVisibleIfParentMatchesValueTranslated { get; set; }
    }
}

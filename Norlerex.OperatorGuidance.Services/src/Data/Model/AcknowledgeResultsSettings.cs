/*
 * Only four distinct values exist; the last three names alias Always, OnlyOk and OnlyNok and
 * compare equal to them.
 */
namespace Norlerex.OperatorGuidance.Services.Data.Model
{
    public enum AcknowledgeResultsSettings
    {
        Never,
        Always,
        OnlyOk,
        OnlyNok,
        OnlyWithConsolidatedResults = Always,
        EveryIOResult = OnlyOk,
        EveryNIOResult = OnlyNok
    }
}

/*
 * Two modes for page commands; BuildableComponent exposes the Manually case as
 * IsPageCommandTypeManual.
 */
namespace Norlerex.OperatorGuidance.Services.Data.Model
{
    public enum PageCommandTypes
    {
        Manually,

        ByPresentation
    }
}

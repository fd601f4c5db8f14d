/*
 * Options for how product codes are produced; the values are implicit from 0 in declaration order,
 * so inserting or reordering entries shifts their numbers.
 */
namespace Norlerex.OperatorGuidance.Services.Data.Model
{
    public enum ProductCodeGenerationBy
    {
        Manually,

        ByPlugin,

        AutoEndlessMode,

        ByPluginAndSetup, 

        NoSerialnumberRequired,

        EppsServer,

        DirectFromPdmEia,

        EppsSequenceProduction,

        CollectProductDescriptions
    }
}

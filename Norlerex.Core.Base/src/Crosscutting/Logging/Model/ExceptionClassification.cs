/*
 * Categories for a logged exception, with None as the default value of zero.
 */
namespace Norlerex.Core.Base.Crosscutting.Logging.Model
{
    public enum ExceptionClassification
    {
        None,
        Expected,
        Runtime,
        Manually,
        Warning,
        HardError
    }
}

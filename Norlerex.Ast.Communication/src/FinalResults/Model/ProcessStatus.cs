/*
 * Io is 0 and Nio is 1; the converter tests only for Io.
 */
namespace Norlerex.Ast.Communication.FinalResults.Model
{
    public enum ProcessStatus
    {
        Io=0,
        Nio=1
    }
}

/*
 * Declares an empty class with no fields, properties or behavior.
 */
namespace Norlerex.Pks.WebApi.Process.Modes.AstModeNetwork
{
    public class TightenPosition
    {
    }
}

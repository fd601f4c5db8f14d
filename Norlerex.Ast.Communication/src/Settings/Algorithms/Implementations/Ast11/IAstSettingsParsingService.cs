/*
 * Produces Ast11Settings from the text of a settings page and a requested program number.
 */
namespace Norlerex.Ast.Communication.Settings.Algorithms.Implementations.Ast11
{
    public interface IAstSettingsParsingService
    {
        Ast11Settings SetProgramNumber( string settingsPage, int programNumber);
    }
}

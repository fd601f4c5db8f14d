/*
 * Declares get and save of an AstSettingDb object, without any key.
 */
namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage
{
    public interface IAstSettingServiceDb
    {
        AstSettingDb Get();
        void Save(AstSettingDb model);
    }
}

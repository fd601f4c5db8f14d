/*
 * Event carrying the AST setting that was just saved, published by the storage service after each
 * save.
 */
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Events
{
    public sealed class AstSettingChangedEvent
    {
        public AstSettingChangedEvent(AstSettingDb changedItem)
        {
            ChangedItem = changedItem;
        }

        public AstSettingDb ChangedItem { get; }
    }
}

/*
 * Stored form of the AST setting, adding a database id that is left out of JSON output.
 */
using System.Text.Json.Serialization;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;

namespace Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage
{
    public sealed class AstSettingDb : AstSetting
    {
        [JsonIgnore]
        public int AstSettingId { get; set; }

        /// <summary>
        /// Copies the four setting fields from the request and leaves the database id unchanged.
        /// </summary>
        public void MapProperties(AstSetting viewModel)
        {
            IsEnabled = viewModel.IsEnabled;
            RemoteAddress = viewModel.RemoteAddress;
            DeviceType = viewModel.DeviceType;
            StrategyOnConnectionFailure = viewModel.StrategyOnConnectionFailure;
        }
    }
}

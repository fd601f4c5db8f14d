/*
 * Adds the database key to the shared settings model and converts the stored values into OPC UA
 * server general settings.
 */
using System.Text.Json.Serialization;
using Norlerex.Domain.OpcUa.Server.Model;
using Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;

namespace Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage;

public sealed class ProcedureSettingDb : ProcedureSetting
{
    /// <summary>
    /// Ignored by JSON in both directions, so responses omit it and posted bodies cannot set it.
    /// MapProperties also leaves it unchanged.
    /// </summary>
    [JsonIgnore] public int ProcedureSettingId { get; set; }

    public void MapProperties(ProcedureSetting viewModel)
    {
        AutoStartServer = viewModel.AutoStartServer;
        ServerPort = viewModel.ServerPort;
        IpAddressOrHostname = viewModel.IpAddressOrHostname;
    }

    public OpcUaServerGeneralSettings ToServerGeneralSettings()
    {
        return new OpcUaServerGeneralSettings()
        {
            AutoStart = AutoStartServer,
            IpAddressOrHostname = IpAddressOrHostname,
            Port = ServerPort,
        };
    }
}

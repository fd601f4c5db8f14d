/*
 * Groups the process-data services of one AST device behind one object. It builds a
 * LatestFinalValueObjectServiceSmart and a MeasurementServiceSmart from the same gateway and
 * configuration, and passes the HTTP client only to the measurement service. The measurement
 * service needs it to download files from the URLs the gateway returns.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData.LatestFinalValueObject;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData.Measurements;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData;

public class AstDeviceProcessData
{
public AstDeviceProcessData (IReadableApiGateway readableApiGateway , IConfigurationService configuration, IHttpClient httpClient )
{
    LatestFinalValueObject = new LatestFinalValueObjectServiceSmart(readableApiGateway, configuration);
    Measurements = new MeasurementServiceSmart(readableApiGateway, configuration, httpClient);
}

public LatestFinalValueObjectServiceSmart LatestFinalValueObject { get; }
public MeasurementServiceSmart Measurements { get; }
}

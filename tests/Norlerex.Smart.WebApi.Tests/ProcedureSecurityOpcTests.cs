using System.Net;
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Domain.OpcUa.Server;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.Tests;

/// <summary>
/// The procedure security saved through the API reaches the OPC UA server's endpoint policy with
/// the same mode and algorithm (the server casts the product's enums by number).
/// </summary>
[Collection("WebApi")]
public sealed class ProcedureSecurityOpcTests(SmartWebApiHost api)
{
    [Fact]
    public async Task SavedSecurityAlgorithmAndModeBecomeTheServersEndpointPolicy()
    {
        var server = api.Host.Services.GetRequiredService<IOpcServer>().Server;
        var saved = await api.Client.PostAsJsonAsync("procedure/security", new { General = new { SecurityMode = "None", SecurityAlgorithm = "Basic256Sha256" }, Authentication = new { AuthenticationMode = "Anonymous" } });
        try
        {
            Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
            for (var i = 0; i < 50 && server.Security.EndpointPolicies.FirstOrDefault()?.Algorithm != OpcSecurityAlgorithm.Basic256Sha256; i++) await Task.Delay(100);
            var policy = Assert.Single(server.Security.EndpointPolicies);
            Assert.Equal(OpcSecurityAlgorithm.Basic256Sha256, policy.Algorithm);
            Assert.Equal(OpcSecurityMode.None, policy.Mode);
        }
        finally
        {
            await api.Client.PostAsJsonAsync("procedure/security", new { General = new { SecurityMode = "None", SecurityAlgorithm = "Auto" }, Authentication = new { AuthenticationMode = "Anonymous" } });
        }
    }
}

/*
 * Constant route strings, each starting with a slash. Const values are copied into callers at
 * compile time, so changing one means rebuilding every assembly that uses it.
 */
namespace Norlerex.Smart.Services.Websocket;

public static class HubDiscriminators
{
    public const string SecuritySettings = "/settings/security";
    public const string GeneralSettings = "/settings/general";
    public const string RealtimeProcess = "/processdata/realtime";
    public const string SoftwareUpdateStatus = "/settings/softwareupdatestatus";
    public const string RealtimeSystemMessages = "/systemmessages/realtime";
}

/*
 * Constant path strings in the Websocket namespace, one per data stream. Being const, their values
 * are compiled into referencing assemblies, so changing one requires rebuilding those.
 */
namespace Norlerex.Ablaufsteuerung.Services.Websocket
{
    public static class HubDiscriminators
    {
        public const string MqttSettings = "/industry40/mqtt";
        /// <summary>
        /// Same string as the ApiPath on ISecuritySettingsService.
        /// </summary>
        public const string SecuritySettings = "/settings/security";
        public const string GeneralSettings = "/settings/general";
        public const string RealtimeProcess = "/processdata/realtime";
        public const string FieldbusStatus = "/settings/fieldbusstatus";
        public const string SoftwareUpdateStatus = "/settings/softwareupdatestatus";
        public const string RealtimeSystemMessages = "/systemmessages/realtime";
        public const string LeerlaufstromabgleichDebug = "/leerlaufstromabgleich/debug";
        public const string LeerlaufstromabgleichStatus = "/leerlaufstromabgleich/status";
    }
}

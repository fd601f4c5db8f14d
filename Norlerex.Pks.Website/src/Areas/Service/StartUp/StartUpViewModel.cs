/*
 * Data for the start-up page: the websocket token, an optional static IP address and which axes
 * are enabled.
 */
namespace Norlerex.Pks.Website.Areas.Service.StartUp
{
    public sealed class StartUpViewModel {
        public string IpAddress { get; set; }
        public string AuthToken { get; set; }
        public bool IsXAxisAvailable { get; set; }
        public bool IsYAxisAvailable { get; set; }
        public bool IsZAxisAvailable { get; set; }
    }
}

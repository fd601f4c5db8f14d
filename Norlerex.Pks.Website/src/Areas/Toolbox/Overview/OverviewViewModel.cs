/*
 * Carries the device name shown on the Toolbox overview page.
 */
namespace Norlerex.Pks.Website.Areas.Toolbox.Overview
{
    public sealed class OverviewViewModel
    {
        public string DeviceName { get; set; }
    }
}

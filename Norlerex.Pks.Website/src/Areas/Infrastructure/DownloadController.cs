/*
 * Exposes the base download controller's behaviour in the Infrastructure area, limited to the
 * settings policy, and passes it the host environment and the path "downloads".
 */
using Norlerex.Pks.Website.Areas.ProcessData.Downloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Infrastructure
{
    [Area(InfrastructureBaseController.AreaName)]
    [Authorize(Policy = "SettingsPolicy")]
    public class DownloadController : DownloadBaseController
    {
        public DownloadController(IWebHostEnvironment hostingEnvironment) : base(hostingEnvironment, @"downloads")
        {
        }
    }
}

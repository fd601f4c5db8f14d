/*
 * Exposes the shared Download action for files in the curvedata folder next to the content root.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.ProcessData.Downloads
{
    public class MeasurementsDownloadController : DownloadBaseController
    {
        public MeasurementsDownloadController(IWebHostEnvironment hostingEnvironment) : base(hostingEnvironment, @"curvedata")
        {
        }
    }
}

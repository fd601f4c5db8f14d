/*
 * Exposes the shared Download action for files in the finaldata folder next to the content root.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.ProcessData.Downloads
{
    public class FinalValuesDownloadController : DownloadBaseController
    {
        public FinalValuesDownloadController(IWebHostEnvironment hostingEnvironment) : base(hostingEnvironment, @"finaldata")
        {
        }
    }
}

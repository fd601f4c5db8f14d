using System.Collections.Generic;
using Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData.Storage;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemData.Model;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData
{
    /// <summary>
    ///     Represents the api for huge system data.
    /// </summary>
    [ApiController]
    public sealed class SystemDataController : ControllerBase
    {
        private readonly ISystemDataDb SystemDataDb;

        /// <summary>
        ///     Initializes a new instance of type <see cref="SystemDataController" />.
        /// </summary>
        /// <param name="systemDataDb">access to the stored system data.</param>
        public SystemDataController(ISystemDataDb systemDataDb)
        {
            SystemDataDb = systemDataDb;
        }

        /// <summary>
        ///     Gets the huge system data.
        /// </summary>
        [Route("/api/v1.0/systemoverview/systemdata")]
        public IActionResult Get()
        {
            List<SystemDataItem> list = SystemDataDb.GetItems();
            return Ok(list);
        }
    }
}

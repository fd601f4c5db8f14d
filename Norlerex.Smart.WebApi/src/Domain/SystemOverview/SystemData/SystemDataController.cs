/*
 * Returns whatever ISystemDataDb.GetItems produces as a 200 response on the systemdata route.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData;

[ApiController]
public sealed class SystemDataController(ISystemDataDb systemDataDb) : ControllerBase
{
  private readonly ISystemDataDb SystemDataDb  = systemDataDb;

  [Route("/api/v1.0/systemoverview/systemdata")]
  public IActionResult Get()
  {
    // No filtering or mapping happens here; the items go out as stored.
    List<SystemDataItem> items = SystemDataDb.GetItems();
    return Ok(items);
  }

}

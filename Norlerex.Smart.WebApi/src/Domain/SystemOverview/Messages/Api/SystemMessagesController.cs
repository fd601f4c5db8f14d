using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Api;

[ApiController]
public sealed class SystemMessagesController(ISystemMessageServiceDb messageServiceDb) : ControllerBase
{
  private readonly ISystemMessageServiceDb MessageServiceDb = messageServiceDb;

  [Route("/api/v1.0/systemoverview/systemmessages/{systemMessageId}")]
  public IActionResult Get(int systemMessageId)
  {
    PossibleSystemMessageDb? item = MessageServiceDb.Get(systemMessageId);
    if (item == null)
      return NotFound();
    else
      return Ok(item);
  }

  [Route("/api/v1.0/systemoverview/systemmessages")]
  public IActionResult Get()
  {
    var returnValue = MessageServiceDb.GetAll();
    return Ok(returnValue);
  }

  [Route("/api/v1.0/systemoverview/systemmessages")]
  [HttpDelete]
  public IActionResult Delete()
  {
    MessageServiceDb.DeleteAll();
    return Ok();
  }

  /// <summary>
  /// This call is important for the header icon notification in the client:
  /// Returns CountOfNewMessages (!) for the items since the given datetime
  /// Returns corresponding Messages (maximum 6) for the items since the given DateTime
  /// Can be used to mark the system stats orange or red
  /// </summary>
  [Route("/api/v1.0/systemoverview/systemstatus/{since}")]
  public IActionResult SystemDataObject(string since)
  {

    if (!DateTime.TryParse(since, CultureInfo.InvariantCulture, out DateTime value))
    {
      return NotFound();
    }
    else
    {
      SystemStatusObject statusObject = new()
      {
        CountOfNewMessages = MessageServiceDb.MessageCountSince(value),
        LastMessages = MessageServiceDb.GetTopMessages(value, 6)
      };
      return Ok(statusObject);
    }
  }
}

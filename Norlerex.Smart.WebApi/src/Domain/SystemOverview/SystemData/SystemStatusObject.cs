/*
 * Status payload holding a count of new messages and a list of recent ones.
 */
namespace Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData;

public class SystemStatusObject
{
  public SystemStatusObject()
  {
    LastMessages = new();
  }

  public int CountOfNewMessages { get; set; }

  public List<Messages.Storage.PossibleSystemMessageDb> LastMessages { get; set; }
}

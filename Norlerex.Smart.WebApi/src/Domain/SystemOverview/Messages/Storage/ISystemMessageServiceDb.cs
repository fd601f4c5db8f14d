/*
 * Storage contract for system messages: get one by id or all of them, delete all, insert, count
 * messages since a date, and take a limited number of top messages since a date.
 */
namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;

public interface ISystemMessageServiceDb
{
    PossibleSystemMessageDb Get(int systemMessageId);
    List<PossibleSystemMessageDb> GetAll();
    void DeleteAll();
    void Insert(PossibleSystemMessageDb newMessage);
    int MessageCountSince(DateTime sinceThisDay);
    List<PossibleSystemMessageDb> GetTopMessages(DateTime since, int count);
}

/*
 * Stores system messages in the PossibleSystemMessages table, translates their title and solution
 * text on every read, and announces each insert through the event publisher. Insert keeps the
 * table at a fixed cap by removing the oldest row first. The time-window queries used for status
 * counts bound their results by both the given start and the current time.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage.Events;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;

public sealed class SystemMessageServiceDb(IDataAccess dataAccess, IEventPublisher eventPublisher, ITranslationService translationService) : ISystemMessageServiceDb
{
  private const int MaximumMessagesInDatabase = 10000;
  private readonly IDataAccess DataAccess = dataAccess;
  private readonly IEventPublisher EventPublisher = eventPublisher;
  private readonly ITranslationService TranslationService = translationService;

  public PossibleSystemMessageDb? Get(int systemMessageId)
  {
    PossibleSystemMessageDb? returnValue = DataAccess.FirstOrDefault<PossibleSystemMessageDb?>("Select * from PossibleSystemMessages where SystemMessageId = @systemMessageId", new { systemMessageId });
    // Only a found row is translated; a missing id returns null to the caller.
    if (returnValue != null)
    {
      returnValue.MessageTitle = TranslationService.Translate(returnValue.MessageTitle);
      returnValue.PossibleSolution = TranslationService.Translate(returnValue.PossibleSolution);
    }

    return returnValue;
  }

  public  List<PossibleSystemMessageDb> GetAll()
  {
    List<PossibleSystemMessageDb> returnValue = DataAccess.ToList<PossibleSystemMessageDb>("Select * from PossibleSystemMessages order by OccuredOn DESC");
    Translate(returnValue);
    return returnValue;
  }

  public void DeleteAll()
  {
    DataAccess.Execute("DELETE from PossibleSystemMessages");
  }

  public void Insert(PossibleSystemMessageDb newMessage)
  {
    int currentCount = DataAccess.FirstOrDefault<int>("Select COUNT(*) from PossibleSystemmessages");
    // At or above the cap, the row with the lowest SystemMessageId is removed before inserting:
    // with 10000 rows the table drops to 9999 and the insert brings it back to 10000.
    if (currentCount >= MaximumMessagesInDatabase)
    {
      DataAccess.Execute("Delete from PossibleSystemmessages where SystemMessageId = (Select MIN(SystemMessageID) from PossibleSystemMessages)");
    }

    DataAccess.Execute("INSERT INTO PossibleSystemmessages (OccuredOn, Category, ErrorCode, MessageTitle, PossibleSolution, MessageVersion) VALUES (@OccuredOn, @Category, @ErrorCode, @MessageTitle, @PossibleSolution, @MessageVersion)",
      new { newMessage.OccuredOn, newMessage.Category, newMessage.ErrorCode, newMessage.MessageTitle, newMessage.PossibleSolution, newMessage.MessageVersion});

    // The event carries the caller's object as passed in, not a row read back from the database.
    SystemMessagesChangedEvent eventMessage = new(newMessage);
    EventPublisher.Publish(eventMessage);
  }

  public int MessageCountSince(DateTime sinceThisDay)
  {
    // The upper bound of DateTime.Now leaves out messages stamped later than the moment of the
    // call.
    return DataAccess.FirstOrDefault<int>("Select COUNT(*) from PossibleSystemmessages where OccuredOn >= @sinceThisDay AND OccuredOn <= @now", new {sinceThisDay, now = DateTime.Now});
  }

  public List<PossibleSystemMessageDb> GetTopMessages(DateTime since, int count)
  {
    // count is appended to the SQL text as the LIMIT, so 6 gives the newest six messages in the
    // window.
    string sql = "Select * from PossibleSystemmessages where OccuredOn >= @since AND OccuredOn <= @now ORDER BY OccuredOn DESC " + $" LIMIT " + count;
    List<PossibleSystemMessageDb> returnValues = DataAccess.ToList<PossibleSystemMessageDb>(sql, new { since, now = DateTime.Now });
    Translate(returnValues);
    return returnValues;
  }

  /// <summary>
  /// Changes the items in place, so the caller's list holds the translated text afterwards.
  /// </summary>
  private void Translate(List<PossibleSystemMessageDb> returnValues)
  {
    foreach (var item in returnValues)
    {
      item.MessageTitle = TranslationService.Translate(item.MessageTitle);
      item.PossibleSolution = TranslationService.Translate(item.PossibleSolution);
    }
  }
}

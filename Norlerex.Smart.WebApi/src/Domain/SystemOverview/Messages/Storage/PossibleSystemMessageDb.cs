using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage
{

  public sealed class PossibleSystemMessageDb : PossibleSystemMessage
  {
    public int SystemMessageId { get; set; }
  }

  public static class PossibleSystemMessageDbCreater
  {
    private const int MessageVersion = 1;
    public static PossibleSystemMessageDb ForDbUpgradeFailure(Exception exception)
    {
      PossibleSystemMessageDb newMessage = new()
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 1,
        MessageTitle = "ErrorDbMigration",
        PossibleSolution = "ErrorDbMigrationSolution" + exception?.ToString(),
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };
      return newMessage;
    }

    public static PossibleSystemMessageDb ForDebug(Exception e)
    {
      PossibleSystemMessageDb newMessage = new()
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 1,
        MessageTitle = "Debug",
        PossibleSolution = e.ToString(),
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };

      return newMessage;
    }

    public static PossibleSystemMessageDb ForOpcUaError(string errorMessage)
    {
      PossibleSystemMessageDb newMessage = new()
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 3,
        MessageTitle = "OpcUaError",
        PossibleSolution = errorMessage,
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };
      return newMessage;
    }

    public static PossibleSystemMessageDb ForOpcUaMethodCall(string errorMessage)
    {
      PossibleSystemMessageDb newMessage = new()
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 4,
        MessageTitle = "OpcUaMethodCall",
        PossibleSolution = errorMessage,
        Category = ErrorCategory.Warning,
        MessageVersion = MessageVersion
      };

      return newMessage;
    }
  }
}

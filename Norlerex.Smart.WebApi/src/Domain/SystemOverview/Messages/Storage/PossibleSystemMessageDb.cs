/*
 * Storage form of a system message, adding a SystemMessageId, together with static factories that
 * fill a new message for each known failure kind. Every factory stamps local DateTime.Now, an
 * ErrorCode, a MessageTitle string and MessageVersion 1.
 */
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
    /// <summary>
    /// Uses error code 1 and the Error category; a null exception leaves PossibleSolution as just
    /// the prefix, otherwise the exception text follows it directly with no separator.
    /// </summary>
    public static PossibleSystemMessageDb ForDbUpgradeFailure(Exception exception)
    {
      return new PossibleSystemMessageDb
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 1,
        MessageTitle = "ErrorDbMigration",
        PossibleSolution = "ErrorDbMigrationSolution" + exception?.ToString(),
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };
    }

    /// <summary>
    /// Shares error code 1 with the migration failure; e.ToString() throws NullReferenceException
    /// when e is null.
    /// </summary>
    public static PossibleSystemMessageDb ForDebug(Exception e)
    {
      return new PossibleSystemMessageDb
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 1,
        MessageTitle = "Debug",
        PossibleSolution = e.ToString(),
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };
    }

    public static PossibleSystemMessageDb ForOpcUaError(string errorMessage)
    {
      return new PossibleSystemMessageDb
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 3,
        MessageTitle = "OpcUaError",
        PossibleSolution = errorMessage,
        Category = ErrorCategory.Error,
        MessageVersion = MessageVersion
      };
    }

    /// <summary>
    /// Uses code 4 and is the only factory here marked Warning rather than Error.
    /// </summary>
    public static PossibleSystemMessageDb ForOpcUaMethodCall(string errorMessage)
    {
      return new PossibleSystemMessageDb
      {
        OccuredOn = DateTime.Now,
        ErrorCode = 4,
        MessageTitle = "OpcUaMethodCall",
        PossibleSolution = errorMessage,
        Category = ErrorCategory.Warning,
        MessageVersion = MessageVersion
      };
    }
  }
}

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation;

/// <summary>
/// Keys of the language file used in attributes.
/// </summary>
public static class LanguageKey
{
    public const string SystemMessagesDateTime = nameof(SystemMessagesDateTime);
    public const string FinalValuesStatus = nameof(FinalValuesStatus);
    public const string SequenceNumber = nameof(SequenceNumber);
    public const string ProductCode = nameof(ProductCode);
    public const string ProductName = nameof(ProductName);
}

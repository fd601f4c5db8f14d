using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess;

/// <summary>
/// Folder under "Local" that Excel and DirectoryAccess name as their parent.
/// </summary>
public class FileAndDirectoryAccessCategory : IOpcCategory
{
    public string Identifier => "FileAndDirectoryAccess";

    public string ParentIdentifier => "Local";

    public string NameLanguageIdentifier => "FileAndDirectoryAccess";

    public int SortPriority => 2;

    public string OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

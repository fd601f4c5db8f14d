/*
 * Declares the root "Devices" node of the OPC category tree; it has no parent, and child
 * categories such as "General" name it as their parent.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices;

public class DevicesCategory : IOpcCategory
{
    public string Identifier => "Devices";

    public string ParentIdentifier => null;

    public string NameLanguageIdentifier => "Devices";

    public int SortPriority => 1;

    public string OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

/*
 * Declares the "General" category beneath "Devices" in the OPC category tree; child categories
 * such as "OpenProtocol" reference this identifier as their parent.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General;

public class GeneralCategory : IOpcCategory
{
    public string Identifier => "General";

    public string ParentIdentifier => "Devices";

    public string NameLanguageIdentifier => "General";

    public int SortPriority => 1;

    public string OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

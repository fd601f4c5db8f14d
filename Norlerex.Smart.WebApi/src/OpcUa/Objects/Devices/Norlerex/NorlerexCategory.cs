/*
 * Places the "Norlerex" category beneath "Devices" with fixed identifiers, sort priority 1, no
 * badge icon and no extra search tokens; AstCategory names it as its parent.
 */
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex;

public class NorlerexCategory : IOpcCategory
{
    public string Identifier => "Norlerex";
    public string ParentIdentifier => "Devices";

    public string NameLanguageIdentifier => "NORLEREX";

    public int SortPriority => 1;

    public string? OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

/*
 * Declares a root-level category with the identifier "Network". The null ParentIdentifier places
 * it at the top level, and it has no badge icon and no extra search tokens.
 */
using System;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network;

public class NetworkCategory : IOpcCategory
{
    public string Identifier => "Network";
    public string ParentIdentifier => null;
    public string NameLanguageIdentifier => "Network";
    public int SortPriority => 1;
    public string OptionalBadgeIconIdentifier => null;
    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

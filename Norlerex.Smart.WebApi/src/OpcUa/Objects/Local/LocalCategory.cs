/*
 * Describes the root "Local" category in the OPC node tree: it has no parent, no badge icon and no
 * extra search tokens, and it sorts with priority 1.
 */
using System;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local
{
    public class LocalCategory : IOpcCategory
    {
        public string Identifier => "Local";

        public string? ParentIdentifier => null;

        public string NameLanguageIdentifier => "Local";

        public int SortPriority => 1;

        public string? OptionalBadgeIconIdentifier => null;
        
        public string[] AdditionalSearchTokens => Array.Empty<string>();
    }
}

/*
 * Declares the root-level "Utilities" category; ByteArrayOperations and StringOperations name it
 * as their ParentIdentifier and so nest under it.
 */
using System;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Utilities;

public class UtilitiesCategory : IOpcCategory
{
    public string Identifier => "Utilities";
    public string ParentIdentifier => null;
    public string NameLanguageIdentifier => "Utilities";
    public int SortPriority => 1;
    public string OptionalBadgeIconIdentifier => null;
    public string[] AdditionalSearchTokens => Array.Empty<string>();
}

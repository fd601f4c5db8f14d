/*
 * Describes a category in a node tree: its identifier, parent identifier, name language key, sort
 * priority, optional badge icon and extra search tokens.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

public interface IOpcCategory
{
    string Identifier { get; }
    string ParentIdentifier { get; }
    string NameLanguageIdentifier { get; }
    int SortPriority { get; }
    string OptionalBadgeIconIdentifier { get; }

    string[] AdditionalSearchTokens { get; }
}

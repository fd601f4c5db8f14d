/*
 * Marks an array item that is identified by an integer Id.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;

public interface IOpcArrayItem
{
    int Id { get; }

}

/*
 * Updates a folder's array items and returns two lists of OPC nodes as a tuple.
 */
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;

public interface ISmartFolderNode
{
    Tuple<List<IOpcNode>, List<IOpcNode>> UpdateArrayItems();
}

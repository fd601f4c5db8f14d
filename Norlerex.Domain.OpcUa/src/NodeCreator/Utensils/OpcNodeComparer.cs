/*
 * Treats two nodes as equal when both Id and Name match, and hashes from both fields.
 */
using System.Collections.Generic;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator.Utensils
{
    public class OpcNodeComparer : IEqualityComparer<IOpcNode>
    {
        public bool Equals(IOpcNode x, IOpcNode y)
        {
            return x.Id == y.Id && x.Name == y.Name;
        }

        public int GetHashCode(IOpcNode obj)
        {
            // Both fields are combined with XOR, so nodes that are equal here always get equal
            // hashes.
            return obj.Id.GetHashCode() ^ obj.Name.GetHashCode();
        }
    }
}

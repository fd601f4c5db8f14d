/*
 * Tree node for browse results, carrying identifiers, display fields and subscription flags, with
 * its children in Items and two parameter lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model
{
    public class OpcNodeInfoModel
    {
        /// <summary>
        /// All three lists are created here. Items changes only inside RecursiveSort and the
        /// parameter lists are getter-only, so none of them is null after construction.
        /// </summary>
        public OpcNodeInfoModel()
        {
            Items = new List<OpcNodeInfoModel>();
            InputParams = new List<OpcNodeParamModel>();
            OutputParams = new List<OpcNodeParamModel>();
        }

        public void RecursiveSort()
        {
            // Orders the children by Name using NumericStringComparer and replaces Items with the
            // new list, then recurses so the whole subtree is sorted depth-first.
            Items = Items.OrderBy(x => x.Name, new NumericStringComparer()).ToList();
            Items.ForEach(x => x.RecursiveSort());
        }
        public string ParentId { get; set; }
        public string NodeId { get; set; }
        public string DataTypeId { get; set; }
        public string Name { get; set; }
        public string DataType { get; set; }
        public bool Expanded { get; set; }
        public OpcNodeType NodeType { get; set; }
        public string Value { get; set; }
        public bool HasSubscription { get; set; }
        public string[] Subscriptions { get; set; }
        public List<OpcNodeInfoModel> Items { get; private set; }
        public List<OpcNodeParamModel> InputParams { get; }
        public List<OpcNodeParamModel> OutputParams { get; }

    }
}

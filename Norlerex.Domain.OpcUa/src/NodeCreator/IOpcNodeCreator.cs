/*
 * Contract for filling an address space. It builds instance nodes under a parent folder from a
 * Node model with a service provider, and builds data type nodes for CLR types in a namespace,
 * optionally excluding some.
 */
using System;
using System.Collections.Generic;
using Norlerex.Domain.OpcUa.Models;
using Norlerex.Domain.OpcUa.NodeManager;
using Norlerex.NodeProvider.Models;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.NodeCreator
{
    public interface IOpcNodeCreator
    {
        IOpcNodeManager NodeManager { get; set; }
        void CreateInstanceNodesFor(OpcFolderNode parentNode, Node node, IServiceProvider serviceProvider);
        IEnumerable<IOpcNode> CreateDataTypeNodes(OpcNamespace nameSpace, IEnumerable<Type> types);
        IEnumerable<IOpcNode> CreateDataTypeNodes(OpcNamespace nameSpace, IEnumerable<Type> types, IEnumerable<Type> typesToExclude);
    }
}

/*
 * Acts as a node manager for its own namespace. It imports a node set from embedded resource
 * bytes, registers data-type nodes for the types reachable from the loaded categories, and builds
 * a folder tree that mirrors the category hierarchy. Type discovery walks each category's declared
 * public methods, its properties and its events, then appends method return-value types and a
 * fixed list of system types before handing the result to the node creator. UpdateAllNodes builds
 * a lookup by node id on its first call, refreshes auto-update variables, then syncs folder array
 * items by adding and removing nodes, and rebuilds the lookup whenever anything changed.
 */
using Norlerex.Domain.OpcUa.NodeCreator;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Nodes;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Event;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Variable;
using Norlerex.Smart.WebApi.Resources;
using Opc.UaFx;
using Opc.UaFx.Server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Domain.OpcUa.Infrastructure;

namespace Norlerex.Smart.WebApi.OpcUa.NodeManager;

/// <summary>
/// Builds the address space under the "NORLEREX Smart" folder from the loaded IOpcCategory types
/// and keeps folder arrays and auto-update variables current.
/// </summary>
public class SmartNodeManager : OpcNodeManager
{
    private readonly IOpcNodeCreator NodeCreator;
    private readonly ITypeLoader TypeLoader;
    private const string ServerDefaultNamespace = "http://OpcUa.norlerex.com/";
    private readonly SmartNodeMethodHandler MethodHandler;
    private readonly SmartEventHandler EventHandler;

    /// <summary>
    /// Set in CreateNodes; every top-level category folder is created with this node as its parent.
    /// </summary>
    private OpcFolderNode NorlerexSmartNode;
    private readonly IOpcMethodReturnValueTypeBuilder OpcMethodReturnValueTypeBuilder;
    /// <summary>
    /// Null until the first UpdateAllNodes call. Keyed by the node id string, it holds folder nodes
    /// and only those variable nodes that need auto update.
    /// </summary>
    private Dictionary<string, IOpcNode> NodeDictionary;

    public SmartNodeManager(IOpcNodeCreator nodeCreator,
        ITypeLoader typeLoader,
        IOpcMethodReturnValueTypeBuilder opcMethodReturnValueTypeBuilder,
        SmartNodeMethodHandler methodHandler)
        : base(ServerDefaultNamespace)
    {
        TypeLoader = typeLoader;
        NodeCreator = nodeCreator;
        MethodHandler = methodHandler;
        // One instance is created here rather than injected, and that same instance is passed to
        // every folder node built in CategoriesRecursive.
        EventHandler = new SmartEventHandler();
        OpcMethodReturnValueTypeBuilder = opcMethodReturnValueTypeBuilder;
    }

    protected override IEnumerable<OpcNodeSet> ImportNodes()
    {
        // Yields exactly one node set, parsed from the embedded resource bytes through an
        // in-memory stream.
        var nodeSet = OpcNodeSet.Load(new MemoryStream(WebApiResources.NodeSet));
        yield return nodeSet;
    }

    protected override IEnumerable<IOpcNode> CreateNodes(OpcNodeReferenceCollection references)
    {
        NorlerexSmartNode = new OpcFolderNode(DefaultNamespace.GetName("NORLEREX Smart"));
        // references may be null; when it is present, the root folder is linked under the standard
        // Objects folder.
        references?.Add(NorlerexSmartNode, OpcObjectTypes.ObjectsFolder);

        var categories = TypeLoader.LoadAndResolve<IOpcCategory>();
        // Data-type nodes are added before the folder tree is built, from the same category list.
        RegisterAllProvidedTypes(categories);

        CategoriesRecursive(categories, null, NorlerexSmartNode);
        yield return NorlerexSmartNode;
    }

    private void CategoriesRecursive(List<IOpcCategory> allCategories, string parentIdentifier, OpcFolderNode parentNode)
    {
        // Children are matched by ParentIdentifier, and the first call passes null, so top-level
        // categories are those whose ParentIdentifier is null. For example, A with a null parent
        // and B with parent "A" produce NORLEREX Smart/A/B.
        var childrens = allCategories.Where(x => x.ParentIdentifier == parentIdentifier);
        foreach (var category in childrens)
        {
            var info = new SmartNodeInfo(parentNode, category.NameLanguageIdentifier, category.GetType(), category, null, SystemContext);
            // The folder node is not collected here. It becomes the parent for the next level,
            // while SmartNodeInfo carries the category instance and its runtime type.
            var folderNode = new SmartFolderNode(info, MethodHandler, EventHandler);

            CategoriesRecursive(allCategories, category.Identifier, folderNode);
        }
    }

    public void UpdateAllNodes()
    {
        // The lookup is built on the first call only. Later calls reuse it unless UpdateFolderNode
        // rebuilds it.
        if (NodeDictionary is null)
        {
            InitializeNodeDictionary();
        }

        // Variables are refreshed before folders, so auto-update variables added by this call's
        // folder sync get their first update on the next call.
        UpdateVariableNode();
        UpdateFolderNode();
    }

    private void InitializeNodeDictionary()
    {
        NodeDictionary = new Dictionary<string, IOpcNode>();
        // The property pattern keeps folders and only those variables whose IsAutoUpdateRequired
        // is true. Dictionary.Add throws if two nodes share an id string.
        var nodes = Nodes.Where(x => x is ISmartFolderNode || x is ISmartVariableNode { IsAutoUpdateRequired: true });

        foreach (var node in nodes)
        {
            NodeDictionary.Add(node.Id.ToString(), node);
        }
    }

    private void UpdateFolderNode()
    {
        bool hasAtLeastOneNodeChanged = false;

        // ToList takes a snapshot, because UpdateArrayItems adds to and removes from
        // NodeDictionary during the loop, and changing a dictionary while enumerating its Values
        // throws.
        var folderNodes = NodeDictionary.Values.Where(x => x is ISmartFolderNode).ToList();
        foreach (var folderNode in folderNodes.OfType<ISmartFolderNode>())
        {
            bool hasNodeChanged = UpdateArrayItems(folderNode);
            if (hasNodeChanged)
                hasAtLeastOneNodeChanged = true;
        }

        // After any change the lookup is rebuilt from Nodes, so it follows the manager's node set
        // rather than only the edits made in UpdateArrayItems.
        if (hasAtLeastOneNodeChanged)
            InitializeNodeDictionary();
    }

    private bool UpdateArrayItems(ISmartFolderNode folderNode)
    {
        // As used below, Item1 holds the nodes to add and Item2 the nodes to remove.
        var changedItems = folderNode.UpdateArrayItems();

        foreach (IOpcNode newNode in changedItems.Item1)
        {
            AddNode(SystemContext, newNode);
            // Add throws if this id is already present in the lookup.
            NodeDictionary.Add(newNode.Id.ToString(), newNode);
        }

        foreach (IOpcNode existingNode in changedItems.Item2)
        {
            RemoveNode(SystemContext, existingNode);
            // A removed node may be absent from the lookup, for example a variable without auto
            // update.
            if (NodeDictionary.ContainsKey(existingNode.Id.ToString()))
            {
                NodeDictionary.Remove(existingNode.Id.ToString());
            }
        }

        return changedItems.Item1.Any() || changedItems.Item2.Any() ? true : false;
    }

    private void UpdateVariableNode()
    {
        var nodes = NodeDictionary.Values.Where(x => x is ISmartVariableNode { IsAutoUpdateRequired: true }).ToList();
        foreach (var node in nodes.OfType<ISmartVariableNode>())
        {
            node.UpdateValue(SystemContext);
        }
    }

    private void RegisterAllProvidedTypes(IEnumerable<IOpcCategory> categories)
    {
        var allUsedTypes = new HashSet<Type>();

        foreach (var category in categories)
        {
            // All categories share one set, so a type used by several categories is collected
            // once.
            TypesRecursive(category.GetType(), allUsedTypes);
        }

        List<Type> typesList = allUsedTypes.ToList();

        // This must follow the TypesRecursive loop, because that loop calls
        // CreateNewOpcReturnValueType for each scanned method's return parameter before TypeList
        // is read here.
        AddMethodReturnValues(typesList);
        AddNeededSystemTypes(typesList);

        // GetConstructors returns only public instance constructors, and enum types report none.
        // Enums therefore land in both the exclude list and the create list.
        var typesToExclude = typesList
            .Where(x => !HasDefaultConstructor(x))
            .ToList();

        // Bit is excluded no matter which constructors it has.
        typesToExclude.Add(typeof(Bit));

        var typesToCreate = typesList
            .Where(x => HasDefaultConstructor(x) || x.IsEnum)
            .ToList();

        CreateTypeNodes(typesToCreate, typesToExclude);
    }

    private void AddMethodReturnValues(List<Type> allUsedTypes)
    {
        List<Type> methodReturnValues = OpcMethodReturnValueTypeBuilder.TypeList;
        allUsedTypes.AddRange(methodReturnValues);
    }

    private void AddNeededSystemTypes(List<Type> allUsedTypes)
    {
        // The list is inserted at position 0, ahead of the discovered types. No duplicate check is
        // made, so a type that was both discovered and listed here appears twice.
        int position = 0;
        List<Type> typesToAdd = new List<Type>
        {
            typeof(System.Security.Authentication.SslProtocols),
            typeof(System.IO.FileAttributes),
            typeof(System.IO.DriveType),
            typeof(EventArgs),
            typeof(System.Net.HttpStatusCode),
            typeof(System.Net.DecompressionMethods),
            typeof(System.Net.WebProxy),
            typeof(Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums.StepType),
            typeof(Smart.WebApi.OpcUa.Objects.Network.Rest.HttpResult.HttpResult)
        };

        allUsedTypes.InsertRange(position, typesToAdd);
    }

    private void CreateTypeNodes(List<Type> allUsedTypes, List<Type> typesToExclude)
    {
        var createdNodes = NodeCreator.CreateDataTypeNodes(DefaultNamespace, allUsedTypes, typesToExclude);
        foreach (var node in createdNodes)
        {
            AddNode(SystemContext, node);
        }
    }

    /// <summary>
    /// Walks method signatures, properties and event arguments. The HashSet keeps each type once,
    /// and category types themselves are never added. The recursion skips types already in the
    /// set, so a property cycle between types ends.
    /// </summary>
    private void TypesRecursive(Type type, HashSet<Type> hashSet)
    {
        var correctType = TypeHelpers.GetCorrectTypeWithoutArrayInformation(type);

        if (!hashSet.Add(correctType))
            return;

        HandleMethodParameters(hashSet, correctType);
        // Properties are read from the type as passed in, whereas methods and events use
        // correctType.
        HandleProperties(type, hashSet);
        HandleEvents(hashSet, correctType);

        // Removal happens after the members are walked, so a category's member types stay in the
        // set while the category itself does not. A category reached again later is walked again.
        if (correctType.GetInterfaces().Any(x => x == typeof(IOpcCategory)))
            hashSet.Remove(correctType);
    }

    private void HandleEvents(HashSet<Type> hashSet, Type correctType)
    {
        var events = correctType.GetEvents();
        foreach (var eventInfo in events)
        {
            if (eventInfo.EventHandlerType is null)
            {
                continue;
            }

            // Only the generic arguments of the handler type are walked. For example,
            // EventHandler<Foo> contributes Foo, and a non-generic delegate contributes nothing.
            var eventArguments = eventInfo.EventHandlerType.GetGenericArguments();
            foreach (var eventArgument in eventArguments)
            {
                TypesRecursive(eventArgument, hashSet);
            }
        }
    }

    private void HandleProperties(Type type, HashSet<Type> hashSet)
    {
        var properties = type.GetProperties();
        // Standard types, Bit and Bit[] are not walked, so they never enter the set through a
        // property.
        foreach (var propertyInfo in properties.Where(x => !x.PropertyType.IsStandardType() && x.PropertyType != typeof(Bit) && x.PropertyType != typeof(Bit[])))
        {
            var correctPropertyType = TypeHelpers.GetCorrectTypeWithoutArrayInformation(propertyInfo.PropertyType);
            TypesRecursive(correctPropertyType, hashSet);
            // If the property type is a category, TypesRecursive removes it and this Add puts it
            // back. The same holds for parameter and return types.
            hashSet.Add(correctPropertyType);
        }
    }

    private void HandleMethodParameters(HashSet<Type> hashSet, Type correctType)
    {
        // DeclaredOnly limits the scan to public instance methods declared on this type itself.
        // IsSpecialName drops property accessors and event add/remove methods, and HandleEvent is
        // skipped by name.
        var methods = correctType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(m => !m.IsSpecialName && m.Name != "HandleEvent");
        foreach (var methodInfo in methods)
        {
            HandleInputArguments(hashSet, methodInfo);
            HandleReturnParameter(hashSet, methodInfo);
        }
    }

    private void HandleReturnParameter(HashSet<Type> hashSet, MethodInfo methodInfo)
    {
        var returnParameter = methodInfo.ReturnParameter;
        // This runs for every scanned method, including void ones, before the null and
        // standard-type checks below.
        OpcMethodReturnValueTypeBuilder.CreateNewOpcReturnValueType(returnParameter);

        if (returnParameter != null && !returnParameter.ParameterType.IsStandardType())
        {
            var correctReturnParameterType = TypeHelpers.GetCorrectTypeWithoutArrayInformation(returnParameter.ParameterType);
            TypesRecursive(correctReturnParameterType, hashSet);
            hashSet.Add(correctReturnParameterType);
        }
    }

    private void HandleInputArguments(HashSet<Type> hashSet, MethodInfo methodInfo)
    {
        var parameters = methodInfo.GetParameters();
        foreach (var parameter in parameters.Where(parameter => !parameter.ParameterType.IsStandardType()))
        {
            var correctParameterType = TypeHelpers.GetCorrectTypeWithoutArrayInformation(parameter.ParameterType);

            TypesRecursive(correctParameterType, hashSet);
            hashSet.Add(correctParameterType);
        }
    }

    private bool HasDefaultConstructor(Type type)
    {
        // Only public constructors count, so a type whose only parameterless constructor is
        // private or protected, or a struct with no declared constructor, counts as having none.
        return type.GetConstructors().Any(t => !t.GetParameters().Any());
    }
}

/*
 * Registration step 999 that wires up the OPC UA side: connection handling, node provider and
 * generator, the node manager, function and parameter handlers, node creators, client and server,
 * and method-call helpers. All of these are singletons except the connection handler. It also
 * registers the IServiceCollection itself, a dependency resolver over the built provider and a
 * type loader.
 */
using AutoMapper;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Domain.OpcUa.Client;
using Norlerex.Domain.OpcUa.NodeCreator;
using Norlerex.Domain.OpcUa.NodeCreator.Utensils;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.NodeProvider;
using Norlerex.NodeProvider.Logic;
using Norlerex.NodeProvider.Logic.ParameterHandlers;
using Norlerex.NodeProvider.NodeGenerator;
using Norlerex.Smart.WebApi.OpcUa.ConnectionHandler;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;
using Norlerex.Smart.WebApi.OpcUa.NodeManager;
using Microsoft.Extensions.DependencyInjection;
using DependencyTypeLoader = Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.DependencyTypeLoader;
using ServiceProviderResolver = Norlerex.Core.Base.Crosscutting.Dependency.ServiceProviderResolver;


namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public sealed class OpcUaRegistrations : IServiceRegistration
{
    public int StepNumber => 999;

    public void Register(IServiceCollection services)
    {
        // Transient: each resolution creates a new connection handler, unlike the singletons
        // below.
        services.AddTransient<IOpcUaConnectionHandler, OpcUaConnectionHandler>();
        services.AddSingleton<OpcUaSettingsChangedHandler>();

        // Fully qualified because NodeProvider is also a namespace in the usings.
        services.AddSingleton<INodeProvider, Norlerex.NodeProvider.NodeProvider>();
        services.AddSingleton<INodeGenerator, NodeGenerator>();
        services.AddSingleton<SmartNodeManager>();
        services.AddSingleton<IFunctionHandler, FunctionHandler>();
        services.AddSingleton<IReturnParameterHandler, ReturnParameterHandler>();
        services.AddSingleton<IInputParameterHandler, InputParameterHandler>();
        services.AddSingleton<IOpcNodeCreator, OpcNodeCreator>();
        services.AddSingleton<INodeCreationHelper, NodeCreationHelper>();
        services.AddSingleton<IDataTypeNodeCreator, DataTypeNodeCreator>();
        services.AddSingleton<IOpcUaClient, DefaultOpcUaClient>();
        services.AddSingleton<IOpcServer, DefaultOpcUaServer>();

        // OpcUa specific
        services.AddSingleton<SmartNodeMethodHandler>();
        services.AddSingleton<NodeFunctionLogger>();
        services.AddSingleton<OpcMethodReturnValueDetection>();

        // Lets services take IServiceCollection as a dependency. Changes made to it after the
        // provider is built do not reach that provider.
        services.AddSingleton(services);
        // The factory gets the root provider, so the resolver wraps the application-wide container
        // and not a request scope.
        services.AddSingleton<IDependencyResolver>(provider => new ServiceProviderResolver(provider));
        services.AddSingleton<ITypeLoader, DependencyTypeLoader>();
        services.AddSingleton<IOpcMethodReturnValueTypeBuilder, OpcMethodReturnValueTypeBuilder>();
    }
}

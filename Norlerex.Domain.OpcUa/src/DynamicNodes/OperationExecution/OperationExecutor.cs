/*
 * Runs one reflected service method for an OPC UA call. Execute converts the raw inputs to the
 * method's parameter types, resolves an instance of the declaring type from the service provider,
 * then invokes the method and awaits it when it returns a task. The result goes into InvokeResult,
 * not the output list, so callers read that property after Execute completes.
 */
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.NodeProvider.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Opc.UaFx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;

namespace Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution
{
    public sealed class OperationExecutor : IOperationExecutor
    {
        private readonly FunctionModel OperationModel;
        private readonly JsonSerializerSettings JsonSerializerSettings;
        private readonly IServiceProvider ServiceProvider;

        /// <summary>
        /// Overwritten by each Execute call; null after a void or plain Task method.
        /// </summary>
        public object InvokeResult { get; set; } = null;

        public OperationExecutor(FunctionModel operationModel, IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            OperationModel = operationModel;
            JsonSerializerSettings = ServiceProvider.GetService<JsonSerializerSettings>();
        }

        public bool CanExecute(OpcContext context)
        {
            return true;
        }

        public bool CanUserExecute(OpcContext context)
        {
            return true;
        }

        public async Task Execute(IList<object> inputArguments, IList<object> outputArguments)
        {
            // Conversion runs before the service is resolved, so a conversion error throws before
            // any instance is requested.
            var arguments = PrepareInputArguments(inputArguments);

            var serviceInstance = GetServiceInstance();
            InvokeResult = await CallServiceFunction(serviceInstance, arguments);
        }

        private object[] PrepareInputArguments(IList<object> inputArguments)
        {
            // Sized by the input count; a null input stays null in its slot and reaches the method
            // as null.
            var arguments = new object[inputArguments.Count];

            var parameters = OperationModel.FunctionInfo.GetParameters();

            for (int i = 0; i < inputArguments.Count; i++)
            {
                var argument = inputArguments[i];

                if (argument != null)
                {
                    // Types in a namespace starting with System, compared case-insensitively, take
                    // the value unchanged; an int parameter gets the boxed input as is.
                    if (parameters[i].ParameterType.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase))
                    {
                        arguments[i] = argument;
                    }
                    else
                    {
                        HandleNonSystemTypeParameter(parameters, i, argument, arguments);
                    }
                }
            }

            return arguments;
        }

        /// <summary>
        /// Tries three conversions in order and keeps the first that applies. The first is JSON of
        /// the argument's ToString text, used when IsStandardType holds and the argument is not a
        /// string. The second is JSON of a string that passes TryParseJson. The last is
        /// Convert.ChangeType with the invariant culture.
        /// </summary>
        private void HandleNonSystemTypeParameter(IReadOnlyList<ParameterInfo> parameters, int index, object argument, IList<object> arguments)
        {
            if (parameters[index].ParameterType.IsStandardType() && !(argument is string))
            {
                arguments[index] = JsonConvert.DeserializeObject(argument.ToString(), parameters[index].ParameterType, JsonSerializerSettings);
                return;
            }

            if (argument.TryParseJson() && argument is string json)
            {
                arguments[index] = JsonConvert.DeserializeObject(json, parameters[index].ParameterType, JsonSerializerSettings);
                return;
            }

            arguments[index] = Convert.ChangeType(argument, parameters[index].ParameterType, CultureInfo.InvariantCulture);
        }

        private object GetServiceInstance()
        {
            // A missing registration for the declaring type throws KeyNotFoundException instead of
            // invoking on null.
            var serviceType = OperationModel.FunctionInfo.DeclaringType.GetCorrectTypeWithoutArrayInformation();
            var serviceInstance = ServiceProvider.GetService(serviceType);
            if (serviceInstance == null)
            {
                throw new KeyNotFoundException("Interface instance is NULL");
            }

            return serviceInstance;
        }

        private async Task<object> CallServiceFunction(object serviceInstance, object[] arguments)
        {
            object result;

            // A plain Task is awaited and yields null. A Task<T> is awaited through dynamic, so
            // its result becomes the value. Any other awaitable is stored as returned, without
            // awaiting.
            if (OperationModel.FunctionInfo.IsAwaitable())
            {
                if (OperationModel.FunctionInfo.ReturnParameter?.ParameterType == typeof(Task))
                {
                    await (dynamic)OperationModel.FunctionInfo.Invoke(serviceInstance, arguments);
                    result = null;
                }
                else if (OperationModel.FunctionInfo.ReturnParameter?.ParameterType.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    result = await (dynamic)OperationModel.FunctionInfo.Invoke(serviceInstance, arguments);
                }
                else
                {
                    result = OperationModel.FunctionInfo.Invoke(serviceInstance, arguments);
                }
            }
            else
            {
                // Void methods yield null; others return Invoke's boxed value.
                if (OperationModel.FunctionInfo.ReturnType == typeof(void))
                {
                    OperationModel.FunctionInfo.Invoke(serviceInstance, arguments);
                    result = null;
                }
                else
                {
                    result = OperationModel.FunctionInfo.Invoke(serviceInstance, arguments);
                }
            }
            return result;
        }
    }
}

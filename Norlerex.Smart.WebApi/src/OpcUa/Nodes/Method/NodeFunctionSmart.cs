/*
 * Exposes a reflected method from a FunctionModel as an OPC UA method node. The constructor builds
 * the input and output argument descriptors. Execute blocks on the call, times it, and wraps the
 * value or the error in the return-value object of the first output argument. It then logs the
 * call and writes that object into the caller's first output slot. Timing uses one Stopwatch field
 * that is reset on each call.
 */
using System.Diagnostics;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Models;
using Norlerex.NodeProvider.Models;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;
using Opc.Ua;
using Opc.UaFx;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method;

public class NodeFunctionSmart : INodeFunction, IOpcMethodCommand
{
    private readonly OpcMethodReturnValueDetection ReturnValueDetection;
    private readonly object Instance;
    private readonly NodeFunctionLogger NodeFunctionLogger;

    public FunctionModel FunctionModel { get; }
    public object InvokeResult { get; set; }
    public OpcArgument[] InputsArguments { get; private set; }
    public OpcArgument[] OutputArguments { get; private set; }
    public string MethodName => FunctionModel.MethodName;

    private readonly Stopwatch Stopwatch = new();

    public NodeFunctionSmart(
        FunctionModel functionModel,
        object instance,
        OpcMethodReturnValueDetection returnValueDetection,
        NodeFunctionLogger logger
    )
    {
        ReturnValueDetection = returnValueDetection;

        // With a null model the constructor stops here, so FunctionModel, Instance, both argument
        // arrays and NodeFunctionLogger all stay null.
        if (functionModel == null)
            return;

        FunctionModel = functionModel;
        Instance = instance;

        // AdaptArguments reads ReturnValueDetection, so that field must be set before this call.
        AdaptArguments();

        NodeFunctionLogger = logger;
    }

    private void AdaptArguments()
    {
        InputsArguments = FunctionModel.InputArguments
            .Select(x => new OpcArgument(x.Name, x.DataType, ""))
            .ToArray();

        // Each output's type is the runtime type of the object Detect returns. Its default value
        // is a new instance of that type made by its parameterless constructor. Execute later
        // casts OutputArguments[0].DefaultValue to IOpcMethodReturnValue.
        OutputArguments = FunctionModel.OutputArguments
            .Select(x =>
                new OpcArgument(
                    x.Name,
                    ReturnValueDetection.Detect(x.DataType).GetType(),
                    Activator.CreateInstance(ReturnValueDetection.Detect(x.DataType).GetType()),
                    "description for " + x.DataType.Name))
            .ToArray();
    }

    public bool CanExecute(OpcContext context)
    {
        return true;
    }

    public bool CanUserExecute(OpcContext context)
    {
        return true;
    }

    public void Execute(
        OpcMethodContext context,
        System.Collections.Generic.IList<object> inputArguments,
        System.Collections.Generic.IList<object> outputArguments
    )
    {
        // On success, this one shared default-value object is filled in and reused on every call.
        var returnValue = (IOpcMethodReturnValue)OutputArguments[0].DefaultValue;

        Stopwatch.Reset();
        Stopwatch.Start();
        try
        {
            // The async call is waited on synchronously, so Execute returns only after the method
            // finishes.
            var funcResult = CallFunction(Instance, inputArguments.ToArray()).GetAwaiter().GetResult();
            Stopwatch.Stop();

            returnValue.IsOk = true;
            returnValue.ResultDetails = new ResultDetails()
            {
                ExecutionTimeInMilliseconds = Stopwatch.ElapsedMilliseconds,
                ResultDescription = string.Empty,
                ResultStatus = ResultStatus.Ok
            };

            // Result is set by reflection only when the return-value type has such a property.
            // Other types carry only IsOk and ResultDetails.
            var resultProperty = returnValue.GetType().GetProperty("Result");
            resultProperty?.SetValue(returnValue, funcResult);

            InvokeResult = returnValue;
        }
        catch (Exception e)
        {
            Stopwatch.Stop();

            // A fresh instance replaces the shared one, so a Result left from an earlier success
            // does not appear in the error value.
            returnValue = (IOpcMethodReturnValue)Activator.CreateInstance(returnValue.GetType());
            returnValue.IsOk = false;
            returnValue.ResultDetails = new ResultDetails()
            {
                ExecutionTimeInMilliseconds = Stopwatch.ElapsedMilliseconds,
                ResultDescription = PrettifyError(e),
                ResultStatus = ResultStatus.Nok
            };
            InvokeResult = returnValue;
        }

        NodeFunctionLogger.TryToLog(
            context?.Node.Id.ToString(),
            inputArguments,
            returnValue);

        BuildOutputResult(outputArguments, InvokeResult);
    }

    private string PrettifyError(Exception exception)
    {
        // Synchronous reflection calls wrap the thrown exception in a TargetInvocationException,
        // so the inner exception's text is reported instead.
        if (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
            return exception.InnerException.ToString();

        if (exception is GatewayFailedException
            {
                StatusCode: System.Net.HttpStatusCode.Unauthorized
            })
            return "Unauthorized access, please check if the username and password are correct.";

        // The pattern only checks that Description is non-null. The extra test also rejects an
        // empty description, which then falls through to the full exception text.
        if (exception is GatewayFailedException { Error.Description: { } } gatewayFailedException &&
            !string.IsNullOrEmpty(gatewayFailedException.Error.Description))
            return gatewayFailedException.Error.Description;

        return exception.ToString();
    }

    private async Task<object> CallFunction(dynamic instance, object[] arg)
    {
        object callFunction = null;
        // For a plain Task, the call is awaited and null is returned. For Task<T>, the dynamic
        // await yields the T value. Any other awaitable return type is passed back without being
        // awaited.
        if (FunctionModel.FunctionInfo.IsAwaitable())
        {
            if (FunctionModel.FunctionInfo.ReturnParameter?.ParameterType == typeof(System.Threading.Tasks.Task))
            {
                await FunctionModel.FunctionInfo.Invoke(instance, arg);
            }
            else if (FunctionModel.FunctionInfo.ReturnParameter?.ParameterType.GetGenericTypeDefinition() ==
                     typeof(System.Threading.Tasks.Task<>))
            {
                dynamic awaitableCall = FunctionModel.FunctionInfo.Invoke(instance, arg);
                callFunction = await awaitableCall;
            }
            else
            {
                callFunction = FunctionModel.FunctionInfo.Invoke(instance, arg);
            }
        }
        else if (FunctionModel.FunctionInfo.ReturnType == typeof(void))
        {
            // Void methods give a null result, which Execute stores in Result.
            FunctionModel.FunctionInfo.Invoke(instance, arg);
        }
        else
        {
            callFunction = FunctionModel.FunctionInfo.Invoke(instance, arg);
        }

        return callFunction;
    }

    private static void BuildOutputResult(System.Collections.Generic.IList<object> outputArguments,
        object invokeResult)
    {
        // The caller's list must have at least one slot. Only index 0 is written.
        outputArguments[0] = invokeResult;
    }
}

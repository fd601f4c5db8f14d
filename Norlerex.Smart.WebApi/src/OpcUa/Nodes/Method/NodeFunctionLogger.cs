/*
 * Writes the outcome of OPC UA method calls as system messages, filtered by the stored logging
 * setting. TryToLog opens a new DI scope for each call, resolves the message and settings
 * services, and either returns early or builds a text message and inserts it. Three static
 * builders write in a fixed order into one StringBuilder, and the result description is added
 * last. The text goes to a method-call message when the call succeeded and to an error message
 * otherwise.
 */
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue;
using Newtonsoft.Json;
using System.Text;
using System.Reflection;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method;

public class NodeFunctionLogger
{
    private readonly IServiceProvider Provider;

    public NodeFunctionLogger(IServiceProvider provider)
    {
        Provider = provider;
    }

    /// <summary>
    /// Any failure, from resolving services to the insert, is swallowed, so logging cannot make the
    /// calling method fail. The caller gets no sign of whether a message was stored.
    /// </summary>
    public virtual void TryToLog(string nodeId, IList<object> inputArguments, IOpcMethodReturnValue returnValue)
    {
        try
        {
            // Scoped services come from this new scope and are disposed with it when the method
            // returns.
            using var scope = Provider.CreateScope();
            var systemMessageServiceDb = scope.ServiceProvider.GetRequiredService<ISystemMessageServiceDb>();
            var generalSettingsService = scope.ServiceProvider.GetRequiredService<IGeneralSettingsServiceDb>();
            var generalSettings = generalSettingsService.GetGeneralSetting();

            // Because && binds tighter than ||, this reads Never || (OnlyAtError && IsOk). Under
            // OnlyAtError only failures are logged, and any other setting logs both outcomes.
            if (generalSettings.LoggingSetting == LoggingSetting.Never ||
                generalSettings.LoggingSetting == LoggingSetting.OnlyAtError && returnValue.IsOk)
            {
                return;
            }

            var message = CreateOpcUaErrorMessage(nodeId, inputArguments, returnValue);
            systemMessageServiceDb.Insert(message);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Despite the name, this also builds the message for successful calls, and IsOk picks the
    /// factory. The layout is NodeId, ResultStatus, ExecutionTimeInMilliseconds, InputArguments and
    /// Output, each followed by a blank line, then ResultDescription, with "-" for empty parts.
    /// </summary>
    private static PossibleSystemMessageDb CreateOpcUaErrorMessage(string nodeId, IList<object> inputArguments, IOpcMethodReturnValue returnValue)
    {
        var completeMessageStringBuilder = new StringBuilder();

        BuildGeneralInformation(nodeId, returnValue.ResultDetails, completeMessageStringBuilder);
        BuildInformationForInputArguments(inputArguments, completeMessageStringBuilder);
        BuildInformationForOutput(returnValue, completeMessageStringBuilder);

        completeMessageStringBuilder.AppendLine($"ResultDescription: {(string.IsNullOrEmpty(returnValue.ResultDetails.ResultDescription) ? "-" : returnValue.ResultDetails.ResultDescription)}");

        if (returnValue.IsOk)
        {
            return PossibleSystemMessageDbCreater.ForOpcUaMethodCall(completeMessageStringBuilder.ToString());
        }
        return PossibleSystemMessageDbCreater.ForOpcUaError(completeMessageStringBuilder.ToString());
    }

    private static void BuildGeneralInformation(string nodeId, ResultDetails details, StringBuilder completeMessageStringBuilder)
    {
        completeMessageStringBuilder.AppendLine($"NodeId: {nodeId}");
        completeMessageStringBuilder.AppendLine();

        completeMessageStringBuilder.AppendLine($"ResultStatus: {details.ResultStatus}");
        completeMessageStringBuilder.AppendLine();

        completeMessageStringBuilder.AppendLine($"ExecutionTimeInMilliseconds: {details.ExecutionTimeInMilliseconds}");
        completeMessageStringBuilder.AppendLine();
    }

    private static void BuildInformationForInputArguments(IList<object> inputArguments, StringBuilder completeMessageStringBuilder)
    {
        completeMessageStringBuilder.Append("InputArguments: ");
        // An empty list prints "-" instead of the JSON "[]".
        if (!inputArguments.Any())
        {
            completeMessageStringBuilder.Append("-");
        }
        else
        {
            completeMessageStringBuilder.Append($"{JsonConvert.SerializeObject(inputArguments)}");
        }
        completeMessageStringBuilder.AppendLine();
        completeMessageStringBuilder.AppendLine();
    }

    private static void BuildInformationForOutput(IOpcMethodReturnValue returnValue, StringBuilder completeMessageStringBuilder)
    {
        completeMessageStringBuilder.Append("Output: ");

        // The Result property is looked up by name on the runtime type. A return value without
        // that property, or with a null Result, prints "-"; otherwise the value is serialized as
        // JSON.
        var outputProperty = returnValue.GetType().GetProperty("Result");
        var value = outputProperty?.GetValue(returnValue);

        completeMessageStringBuilder.Append(value == null ? "-" : JsonConvert.SerializeObject(value));
        completeMessageStringBuilder.AppendLine();
        completeMessageStringBuilder.AppendLine();
    }
}

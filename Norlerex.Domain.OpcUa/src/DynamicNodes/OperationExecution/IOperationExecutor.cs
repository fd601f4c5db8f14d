/*
 * Contract for running an operation: two permission checks against an OpcContext, an asynchronous
 * Execute over input and optional output argument lists, and a settable InvokeResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution
{
    public interface IOperationExecutor
    {
        object InvokeResult { get; set; }
        bool CanExecute(OpcContext context);
        bool CanUserExecute(OpcContext context);
        Task Execute(IList<object> inputArguments, IList<object> outputArguments = null);
    }
}

/*
 * Wraps a FunctionModel as an OPC UA method command. The constructor builds an OperationExecutor
 * and turns the model's input and output arguments into OpcArgument arrays. Execute blocks on the
 * executor's asynchronous Execute and keeps its InvokeResult. It then writes that result into the
 * first output slot, but only when a method context is supplied. A null model leaves every member
 * null.
 */
using Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution;
using Norlerex.NodeProvider.Models;
using Opc.UaFx;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Domain.OpcUa.Models
{
    public class NodeFunction : INodeFunction, IOpcMethodCommand
    {
        private readonly IOperationExecutor OperationExecutor;

        public FunctionModel FunctionModel { get; }

        public object InvokeResult { get; set; }

        public OpcArgument[] InputsArguments { get; private set; }

        public OpcArgument[] OutputArguments { get; private set; }

        public string MethodName => this.FunctionModel.MethodName;

        public NodeFunction(FunctionModel functionModel, IServiceProvider serviceProvider)
        {
            if (functionModel == null)
            {
                return;
            }

            this.FunctionModel = functionModel;
            this.OperationExecutor = new OperationExecutor(functionModel, serviceProvider);
            this.AdaptArguments();
        }

        private void AdaptArguments()
        {
            // Input arguments get empty descriptions. Output descriptions are built from the data
            // type name; for example, a data type named Int32 gives "description for Int32".
            this.InputsArguments = this.FunctionModel.InputArguments.Select(x => new OpcArgument(x.Name, x.DataType, "")).ToArray();
            this.OutputArguments = this.FunctionModel.OutputArguments.Select(x => new OpcArgument(x.Name, x.DataType, $"description for {x.DataType.Name}")).ToArray();
        }

        /// <summary>
        /// Neither check restricts anything; both return true for every context.
        /// </summary>
        public bool CanExecute(OpcContext context)
        {
            return true;
        }

        public bool CanUserExecute(OpcContext context)
        {
            return true;
        }

        public void Execute(OpcMethodContext context, IList<object> inputArguments, IList<object> outputArguments)
        {
            // GetResult blocks the calling thread until the asynchronous execution finishes and
            // rethrows its exception.
            this.OperationExecutor.Execute(inputArguments, outputArguments).GetAwaiter().GetResult();
            this.InvokeResult = this.OperationExecutor.InvokeResult;

            if (context != null)
            {
                this.BuildOutputResult(outputArguments, this.InvokeResult);
            }
        }

        private void BuildOutputResult(IList<object> outputArguments, object invokeResult)
        {
            // Requires outputArguments to hold at least one slot; only index 0 is written.
            outputArguments[0] = invokeResult;
        }
    }
}

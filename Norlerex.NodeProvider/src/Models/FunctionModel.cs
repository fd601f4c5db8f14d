/*
 * Mutable description of one API method: its reflection info, implementing class, call kind and
 * argument arrays. It includes a copy constructor that Node.Clone uses.
 */
using System;
using System.Reflection;

namespace Norlerex.NodeProvider.Models
{
    public sealed class FunctionModel
    {
        public FunctionModel()
        {
        }

        /// <summary>
        /// The copy gets new arrays, so replacing elements in it leaves the source untouched. The
        /// FunctionArgument instances inside are shared, and null arrays stay null.
        /// </summary>
        public FunctionModel(FunctionModel other)
        {
            FunctionInfo = other.FunctionInfo;
            InterfaceClassType = other.InterfaceClassType;

            if (other.InputArguments != null)
            {
                InputArguments = new FunctionArgument[other.InputArguments.Length];
                Array.Copy(other.InputArguments, InputArguments, other.InputArguments.Length);
            }
            if (other.OutputArguments != null)
            {
                OutputArguments = new FunctionArgument[other.OutputArguments.Length];
                Array.Copy(other.OutputArguments, OutputArguments, other.OutputArguments.Length);
            }
            
            MethodName = other.MethodName;
            FunctionType = other.FunctionType;
        }

        public MethodInfo FunctionInfo { get; set; }
        public Type InterfaceClassType { get; set; }
        public FunctionArgument[] InputArguments { get; set; }
        public FunctionArgument[] OutputArguments { get; set; }
        public string MethodName { get; set; }

        public FunctionType FunctionType { get; set; }
    }
}

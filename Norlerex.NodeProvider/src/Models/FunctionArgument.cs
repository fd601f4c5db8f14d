/*
 * Immutable pair of a parameter or return-value name and its CLR type.
 */
using System;

namespace Norlerex.NodeProvider.Models
{
    public class FunctionArgument
    {
        public FunctionArgument(string name, Type dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }
        public Type DataType { get; }
    }
}

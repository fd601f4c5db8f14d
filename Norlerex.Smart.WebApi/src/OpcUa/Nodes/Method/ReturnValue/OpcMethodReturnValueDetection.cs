/*
 * Picks and creates the return-value container for a method's return type. Task<T> is unwrapped to
 * T. The first type in the builder's TypeList whose Result property has exactly that type is
 * chosen, otherwise the first type whose name contains "Void". A fresh instance of the chosen type
 * is returned.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue
{
    public class OpcMethodReturnValueDetection
    {
        private readonly IOpcMethodReturnValueTypeBuilder OpcMethodReturnValueTypeBuilder;
        public OpcMethodReturnValueDetection(IOpcMethodReturnValueTypeBuilder opcMethodReturnValueTypeBuilder)
        {
            OpcMethodReturnValueTypeBuilder = opcMethodReturnValueTypeBuilder;
        }

        public IOpcMethodReturnValue Detect(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                // For Task<T> the Result property has type T, so Task<string[]> matches
                // OpcMethodReturnValueStringArray.
                Type realType = type.GetProperty("Result").PropertyType;
                // The match is exact type equality, not assignability. A Result declared as a base
                // type does not match a derived return type.
                var result = OpcMethodReturnValueTypeBuilder.TypeList.FirstOrDefault(x => x.GetProperty("Result")?.PropertyType == realType);
                // First throws InvalidOperationException if TypeList holds no type whose name
                // contains "Void".
                result ??= OpcMethodReturnValueTypeBuilder.TypeList.First(x => x.Name.Contains("Void", StringComparison.InvariantCultureIgnoreCase));
                object instanceOfOpcMethodReturnValue = Activator.CreateInstance(result);
                return instanceOfOpcMethodReturnValue as IOpcMethodReturnValue;
            }
            else
            {
                var result = OpcMethodReturnValueTypeBuilder.TypeList.FirstOrDefault(x => x.GetProperty("Result")?.PropertyType == type);
                result ??= OpcMethodReturnValueTypeBuilder.TypeList.First(x => x.Name.Contains("Void", StringComparison.InvariantCultureIgnoreCase));
                object instanceOfOpcMethodReturnValue = Activator.CreateInstance(result);
                return instanceOfOpcMethodReturnValue as IOpcMethodReturnValue;
            }
        }
    }
}

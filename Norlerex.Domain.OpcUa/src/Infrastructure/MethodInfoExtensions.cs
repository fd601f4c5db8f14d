/*
 * Treats a method as awaitable when its return type has a public GetAwaiter method.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class MethodInfoExtensions
    {
        public static bool IsAwaitable(this MethodInfo method)
        {
            return method.ReturnType.GetMethod(nameof(Task.GetAwaiter)) != null;
        }
    }
}

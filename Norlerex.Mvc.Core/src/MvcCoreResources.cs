/*
 * Exposes the embedded Language.xlsx resource as bytes, calling the reader again on every property
 * access.
 */
using System.Reflection;

using Norlerex.Core.Base;

namespace Norlerex.Mvc.Core
{
    public static class MvcCoreResources
    {
        private const string ResourceFolder = "Norlerex.Mvc.Core.Resources.";

        public static byte[] Language =>
            ResourceReader.GetBytes($"{ResourceFolder}Language.xlsx", typeof(MvcCoreResources).Assembly);
    }
}

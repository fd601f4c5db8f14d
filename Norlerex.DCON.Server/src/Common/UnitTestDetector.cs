using System;
using System.Linq;

namespace Norlerex.Common.UnitTest
{
    public static class UnitTestDetector
    {
        /// <summary>True when a unit-test framework is loaded into this process.</summary>
        public static bool IsRunningFromUnitTest =>
            AppDomain.CurrentDomain.GetAssemblies().Any(a =>
                a.FullName.StartsWith("xunit", StringComparison.OrdinalIgnoreCase) ||
                a.FullName.StartsWith("nunit.framework", StringComparison.OrdinalIgnoreCase) ||
                a.FullName.StartsWith("Microsoft.VisualStudio.TestPlatform", StringComparison.OrdinalIgnoreCase));
    }
}

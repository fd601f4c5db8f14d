/*
 * Tells whether the current call comes from a test. It walks the live call stack and checks each
 * frame's declaring type for an MSTest or NUnit test-class attribute, matched by full type name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    [ExcludeFromCodeCoverage]
    internal static class UnitTestDetector
    {
        private static readonly HashSet<string> UnitTestAttributes = new HashSet<string>
        {
            "Microsoft.VisualStudio.TestTools.UnitTesting.TestClassAttribute",
            "NUnit.Framework.TestFixtureAttribute"
        };

        public static bool IsRunningFromUnitTest
        {
            get
            {
                try
                {
                    // Attributes are read with inherit set to false, so only an attribute placed
                    // directly on a frame's class counts.
                    return new StackTrace().GetFrames().Any(frame =>
                        frame.GetMethod().DeclaringType.GetCustomAttributes(false).Any(x =>
                            UnitTestAttributes.Contains(x.GetType().FullName, StringComparer.InvariantCultureIgnoreCase)));
                }
                catch (Exception)
                {
                    // Any failure while walking frames, such as a null method or declaring type,
                    // is reported as not running under a test.
                    return false;
                }
            }
        }
    }
}

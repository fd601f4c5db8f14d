using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Norlerex.DCON.Server
{
    /// <summary>Facts about the running program, read from its assembly.</summary>
    public static class AssemblyInfo
    {
        private static Assembly Assembly => Assembly.GetEntryAssembly() ?? typeof(AssemblyInfo).Assembly;

        public static string ExecutablePath => Assembly.Location;

        public static Version AssemblyVersion => Assembly.GetName().Version;

        public static DateTime ExecutableDate => File.GetLastWriteTime(ExecutablePath);

        public static bool IsAssemblyDebugBuild =>
            Assembly.GetCustomAttribute<DebuggableAttribute>()?.IsJITTrackingEnabled == true;

        public static string AssemblyProduct => Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Assembly.GetName().Name;
    }
}

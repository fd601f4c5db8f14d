using System;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Infrastructure
{
    /// <summary>
    /// How the program was started: the arguments after the program name, which are handed on to
    /// every plugin. A start with arguments is a start on the line (production mode); without
    /// arguments the guidance is being set up.
    /// </summary>
    public class EnvironmentConfiguration
    {
        public string[] StartArguments { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToArray();

        public bool IsInProductionMode => StartArguments != null && StartArguments.Length > 0;
    }
}

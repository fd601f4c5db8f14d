/*
 * Contract for logging exceptions, optionally tagged with a source string.
 */
using System;

namespace Norlerex.OperatorGuidance.Services.Infrastructure
{
    public interface IErrorLogging
    {
        void Log(Exception e);
            
        void Log(Exception exception, string source);
    }
}

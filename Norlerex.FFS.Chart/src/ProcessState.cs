/*
 * Copies the error data and step states from another iProcessStepStates. State is true only when
 * ErrorNr is exactly the string "0".
 */
using nCommonInterfaces;
using System;

namespace Norlerex.FFS.Chart
{
    public class ProcessState : iProcessStepStates
    {
        public Boolean State { get; }

        public ProcessState(iProcessStepStates source)
        {
            ErrorNr = source.ErrorNr;
            ErrorInfo = source.ErrorInfo;
            States = source.States;

            State = source.ErrorNr == "0";
        }
    }
}

namespace nCommonInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Contains information of the state of each process step.
    /// </summary>
    [System.Serializable]
    public class iProcessStepStates
    {
        /// <summary>
        /// Starts empty, not null, with one entry per step number. Adding a step number twice with
        /// Add throws.
        /// </summary>
        public Dictionary<byte, bool> States = new Dictionary<byte, bool>();

        public string ErrorNr = string.Empty;

        /// <summary>
        /// As a struct it is never null, but both of its arrays are null until assigned.
        /// </summary>
        public ProcessErrorInfo ErrorInfo;

        [System.Serializable]
        public struct ProcessErrorInfo
        {
            /// <summary>
            /// The code does not enforce that langIDs and TranslatedTexts line up index for index.
            /// </summary>
            public string[] langIDs;
            public string[] TranslatedTexts; 
        }

	}
}

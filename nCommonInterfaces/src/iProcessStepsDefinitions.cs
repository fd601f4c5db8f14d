using System.Collections.Generic;

namespace nCommonInterfaces
{
    /// <summary>
    /// Serializable container of all process step definitions
    /// </summary>
    [System.Serializable]
    public class iProcessStepsDefinitions
    {
        /// <summary>
        /// Null until assigned, so callers must create the dictionary. Keys are process step
        /// numbers from 0 to 255.
        /// </summary>
        public Dictionary<byte, string> Definitions;

        public iProcessStepsDefinitions()
        { }
    }
}

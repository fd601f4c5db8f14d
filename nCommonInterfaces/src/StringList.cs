/*
 * Serializable wrappers that carry a string payload; iStringTransportationType also records a
 * System.Type next to it, which is null until set.
 */
namespace nCommonInterfaces
{
    [System.Serializable]
    public class iDatasetTransportationType
    {
        private string data = string.Empty;
        /// <summary>
        /// Holds binary sent or received data.
        /// </summary>
        public string Data { get { return this.data; } set { this.data = value; } }

        public iDatasetTransportationType()
        {
        }
    }

    [System.Serializable]
    public class iStringTransportationType
    {
        private System.Type typ;
        public System.Type Typ { get { return this.typ; } set { this.typ = value; } }

        /// <summary>
        /// Starts as an empty string, so reading an unset instance gives empty text rather than
        /// null.
        /// </summary>
        private string data = string.Empty;
        public string Data { get { return this.data; } set { this.data = value; } }
    }
}

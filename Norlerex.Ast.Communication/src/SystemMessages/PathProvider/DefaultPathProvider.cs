using System;

namespace Norlerex.Ast.Communication.SystemMessages.PathProvider
{
    /// <summary>
    /// Provides the path for the system messages 
    /// </summary>
    public class DefaultPathProvider : IPathProvider
    {
        /// <summary>
        /// The path starts with a slash, so it replaces any path already in the base address and
        /// keeps only scheme, host and port.
        /// </summary>
        private const string PathToFinalResults = "/cgi-bin/cgiread?site=-&request=messages";

        /// <summary>
        /// basePath must be an absolute URI, or the Uri constructor throws.
        /// </summary>
        public string GetPath(string basePath)
        {
            return new Uri(new Uri(basePath), PathToFinalResults).ToString();
        }
    }
}

namespace Norlerex.DCON.Server.Infrastructure
{
    using System;

    [Serializable]
    public class PluginInfo
    {
        /// <summary>
        /// Initializes a new instance of PluginInfo meta data object.
        /// </summary>
        /// <param name="typ">the actual plugin type object.</param>
        /// <param name="version">version of the plugin dll library.</param>
        /// <param name="fileName">name of the plugin dll library.</param>
        public PluginInfo(Type typ, Version version, string fileName)
        {
            this.Typ = typ;
            this.Version = version;
            this.FileName = fileName;
        }

        /// <summary>
        /// The only settable member. PluginLoader fills it from the plugin's Name, or falls back to
        /// the type name.
        /// </summary>
        public string Name { get; set; }

        public Version Version { get; }

        /// <summary>
        /// Holds the module name of the type, not a path.
        /// </summary>
        public string FileName { get; }

        public Type Typ { get; }
    }
}

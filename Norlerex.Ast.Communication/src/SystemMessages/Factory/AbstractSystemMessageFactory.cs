using Norlerex.Ast.Communication.SystemMessages.Factory.Platforms;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.SystemMessages.Parser;
using Norlerex.Ast.Communication.SystemMessages.PathProvider;

namespace Norlerex.Ast.Communication.SystemMessages.Factory
{
    /// <summary>
    /// The abstract factory.
    /// </summary>
    public abstract class AbstractSystemMessageFactory
    {
        /// <summary>
        /// Create the path provider to the BASE path 
        /// </summary>
        /// <returns>Returns a default path provider</returns>
        public abstract IPathProvider CreatePathProvider();
        /// <summary>
        /// Create the parser, which can extract the System Messages
        /// </summary>
        /// <returns>Returns a system message parser</returns>
        public abstract ISystemMessageParser CreateParser();
        /// <summary>
        /// Returns the factory depending on the hardwaretype
        /// </summary>
        /// <param name="hardwareType">The given hardwaretype</param>
        /// <returns>The factory for the hardware type, or null if it is not supported</returns>
        public static AbstractSystemMessageFactory GetFactory(HardwareType hardwareType)
        {
            // Only Ast40 is mapped here; every other type gets null, which the caller turns into
            // NotSupportedException.
            if (hardwareType == HardwareType.Ast40)
            { 
                return new SystemMessagesFactoryAst40();
            }

            return null;
        }
    }
}

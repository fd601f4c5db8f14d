using Norlerex.Ast.Communication.SystemMessages.Parser;
using Norlerex.Ast.Communication.SystemMessages.Parser.Implementations;
using Norlerex.Ast.Communication.SystemMessages.PathProvider;

namespace Norlerex.Ast.Communication.SystemMessages.Factory.Platforms
{
    /// <summary>
    /// Constructs all objects necessary for getting and parsing the system messages for the AST 40.
    /// </summary>
    public class SystemMessagesFactoryAst40 : AbstractSystemMessageFactory
    {
        /// <summary>
        /// Creates a default path provider.
        /// </summary>
        /// <returns>Returns a default path provider, which will use the given path for the requests</returns>
        public override IPathProvider CreatePathProvider()
        {
            // Uses the default messages path, resolved against the device address.
            return new DefaultPathProvider();
        }
        /// <summary>
        /// Creates the default parser for parsing the system messages of the ast40.
        /// </summary>
        /// <returns>Returns the system message parser for the ast40</returns>
        public override ISystemMessageParser CreateParser()
        {
            // The parser expects the valspace and centered markers that this path's page contains.
            return new SystemMessageParserAst40();
        }
    }
}

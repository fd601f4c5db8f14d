using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;
using System.Collections.Generic;

namespace Norlerex.Ast.Communication.SystemMessages.Parser
{
    /// <summary>
    /// Turns a system messages page into records.
    /// </summary>
    public interface ISystemMessageParser
    {
        /// <summary>
        /// The input is the HTML page text.
        /// </summary>
        public List<SystemMessage> GetSystemMessageFromHtmlPage(string htmlPage);
    }
}

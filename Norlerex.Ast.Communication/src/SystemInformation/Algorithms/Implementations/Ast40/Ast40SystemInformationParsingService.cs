using Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast11;

namespace Norlerex.Ast.Communication.SystemInformation.Algorithms.Implementations.Ast40
{
    /// <summary>
    /// Parse strings to get serialnumber and software version for the ast40
    /// </summary>
    public class Ast40SystemInformationParsingService : Ast11SystemInformationParsingService
    {
    }
}

/*
 * Extracts the string value identified by systemInfoId from site content.
 */
namespace Norlerex.Ast.Communication.SystemInformation.Services.ParsingService
{
    public interface ISystemInformationParsingService
    {
        string Parse(string siteContent, string systemInfoId);
    }
}

/*
 * Turns page text into a RecordedMeasurements set.
 */
using Norlerex.Ast.Communication.Measurement.Model;

namespace Norlerex.Ast.Communication.Measurement.Services.ParsingService
{
    public interface IParsingService
    {
        RecordedMeasurements Parse( string siteContent );
    }
}

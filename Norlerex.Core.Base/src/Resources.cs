/*
 * Holds one process-wide static license string that any code can read or overwrite at runtime.
 */
namespace Norlerex.Core.Base
{
    public class Resources
    {

        public static string SciChartRunTimeLicense { get; set; } = @"YOUR-SCICHART-RUNTIME-LICENSE-KEY";
    }
}

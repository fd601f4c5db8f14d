/*
 * Static read-only properties return a fixed product version and manufacturer text.
 */
namespace Norlerex.Smart.Infrastructure
{
    public static class InfrastructureResources
    {
        public static string ProductVersion => "2023.04";

        public static string Manufacturer => "EXAMPLE TOOLS GMBH u. CO.";
    }
}

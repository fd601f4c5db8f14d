namespace Norlerex.DrariNo.Integration.Infrastructure.Extensions
{
    public static class FileCreateExtensions
    {
        /// <summary>
        /// Name of the file that carries the request key to the sales department.
        /// </summary>
        public static string RequestKeyFileName => "RequestKey.txt";
    }
}

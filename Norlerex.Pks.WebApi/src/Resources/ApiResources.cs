namespace Norlerex.Pks.WebApi.Resources
{
    /// <summary>
    /// Fixed resource values for the API.
    /// </summary>
    public static class ApiResources
    {
        /// <summary>
        /// This is really no serios security measure - the goal was to prevent to change some pwd and just save - this will eventually fail on upload 
        /// </summary>
        internal const string BackupFileZipPassword = "<backup-zip-password>";
    }
}

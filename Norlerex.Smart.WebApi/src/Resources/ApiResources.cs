/*
 * Holds one internal constant, visible only inside this assembly, for the backup zip password.
 */
namespace Norlerex.Smart.WebApi.Resources;

public static class ApiResources
{
    internal const string BackupFileZipPassword = "BACKUP_ZIP_PASSWORD_PLACEHOLDER";
}

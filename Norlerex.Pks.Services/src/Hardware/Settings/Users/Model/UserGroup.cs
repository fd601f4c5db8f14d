/*
 * Explicit values 0 to 3 keep each group's number fixed when serialized.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Users.Model
{
    public enum UserGroup
    {
        Operator = 0,
        Supervisor = 1,
        Expert = 2,
        NorlerexService = 3
    }
}

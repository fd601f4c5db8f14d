/*
 * User groups pinned explicitly to 0 through 5, so reordering keeps their values.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model
{
    public enum UserGroup
    {
        Anonymous = 0,
        Operator = 1,
        Supervisor = 2,
        Expert = 3,
        NorlerexService = 4,
        NorlerexDevelopment = 5
    }
}

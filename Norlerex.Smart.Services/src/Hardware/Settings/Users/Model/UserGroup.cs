/*
 * Four groups with explicit values; Operator is 0 and therefore the default.
 */
namespace Norlerex.Smart.Services.Hardware.Settings.Users.Model;

public enum UserGroup
{
    Operator = 0,
    Supervisor = 1,
    Expert = 2,
    NorlerexService = 3
}

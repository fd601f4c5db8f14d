/*
 * Three movement modes; None takes the enum's default value, zero.
 */
namespace Norlerex.Esfm.Communication.Commands.Model;

public enum MovementMode
{
    None,
    Absolute,
    Relative
}

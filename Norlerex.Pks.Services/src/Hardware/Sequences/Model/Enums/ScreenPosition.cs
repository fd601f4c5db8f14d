/*
 * Five placements valued 0 to 4 in declaration order, with Fullscreen equal to 4.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Enums
{
    public enum ScreenPosition
    {
        Top,
        Bottom,
        Left,
        Right,
        Fullscreen
    }
}

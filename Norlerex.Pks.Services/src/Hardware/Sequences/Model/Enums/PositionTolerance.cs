/*
 * Values follow the declaration order, so Standard is 2, after High and Low.
 */
namespace Norlerex.Pks.Services.Hardware.Sequences.Model.Enums
{
    public enum PositionTolerance
    {
        High,
        Low,
        Standard
    }
}

/*
 * Defines four PTC thermistor choices, including an explicit none option.
 */
namespace Norlerex.Domain.Models.Topics.GetMessages.Temperature
{
    public enum PtcThermistorType
    {
        /// <summary>
        /// Listed first, so this is the enum's default (zero) value.
        /// </summary>
        PtcNone,
        Ptc130,
        Ptc150,
        Ptc160
    }
}

/*
 * Declares two integer enums: Codes, whose members carry fixed numbers from 1 to 50 with gaps, and
 * Steuerelemente, whose six members are numbered 1 to 6.
 */
namespace Norlerex.ADS.PFCI
{
    /// <summary>
    /// Every member has an explicit number and the sequence has gaps, so casting a member to int
    /// gives exactly the listed value; a member added without a number would take the previous one
    /// plus one and could collide with an existing value.
    /// </summary>
    enum Codes
    {
        AmplitudeAbfragen = 1,
        FrequenzAbfragen = 2,
        RampeAbfragen = 3,
        Feed_LevelAbfragen = 4,
        AmplMinAbfragen = 5,
        AmplMaxAbfragen = 6,
        FreqMinAbfragen = 7,
        FreqMaxAbfragen = 8,
        FördertopfSEin = 10,
        FördertopfAus = 11,
        FördertopfEin = 12,
        WaveformAbfragen = 13,
        RampeMinAbfragen = 15,
        RampeMaxAbfragen = 16,
        EmpfangspufferLöschen = 20,
        WerteInEEPROM = 21,
        Nachregelung = 27,
        NachregelungAus = 28,
        NachregelungAbfrage = 29,
        FrequenzPlusEins = 30,
        FrequenzMinusEins = 31,
        AmplitudePlusEins = 32,
        AmplitudeMinusEins = 33,
        RampePlusEins = 34,
        RampeMinusEins = 35,
        FeedLvlPlusEins = 36,
        FeedLvlMinusEins = 37,
        VersionAbfragen = 40,

        FirstWaveForm = 50
    }
    /// <summary>
    /// Members are declared out of numeric order; the values, not the declaration order, pair each
    /// Min with its Max: Frequenz 1 and 2, Amplitude 3 and 4, Rampe 5 and 6.
    /// </summary>
    enum Steuerelemente
    {
        Form1_Amplitude_Min = 3,
        Form1_Amplitude_Max = 4,
        Form1_Frequenz_Max = 2,
        Form1_Frequenz_Min = 1,
        Form1_Rampe_Max = 6,
        Form1_Rampe_Min = 5
    }
}

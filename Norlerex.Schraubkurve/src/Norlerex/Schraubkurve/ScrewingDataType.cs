using System;

namespace Norlerex.Schraubkurve
{
    /// <summary>
    /// One of the 15 type/id pairs of the header: which value a sample record holds at that place.
    /// </summary>
    struct ScrewingDataType
    {
        public Int16 itemType;
        public Int16 itemID;
    }
}

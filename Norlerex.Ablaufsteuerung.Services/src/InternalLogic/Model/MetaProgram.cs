/*
 * Pairs the catalogue of available programs with the program currently being edited.
 */
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class MetaProgram
    {
        public MetaProgram()
        {
            Programs = new List<InternalLogicProgram>();
        }

        public List<InternalLogicProgram> Programs { get; set; }

        public InternalLogicCurrentProgram CurrentProgram { get; set; }
    }
}

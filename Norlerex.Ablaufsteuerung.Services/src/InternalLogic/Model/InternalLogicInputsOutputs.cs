/*
 * The set of input and output texts, read and posted as one object by InternalLogicService.
 */
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
    public class InternalLogicInputsOutputs
    {
        public InternalLogicInputsOutputs()
        {
            Inputs = new List<InputOutput>();
            Outputs = new List<InputOutput>();
        }

        /// <summary>
        /// Both lists are get-only but start empty, so Json.NET fills them by adding items.
        /// </summary>
        public List<InputOutput> Inputs { get; }

        public List<InputOutput> Outputs { get; }
    }
}

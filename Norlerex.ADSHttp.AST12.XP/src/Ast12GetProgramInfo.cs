/*
 * Converts a screwdriving sequence from the controller into the host's fixed-layout ProgramInfo
 * struct. FillGeneralParameters copies the title, the direction and the step count.
 * FillProgramSteps turns each sequence step into a block number and a function number through the
 * two injected mapper objects. Both helpers write into the same ProgramInfo instance they are
 * given, and neither reads what the other wrote, so their order does not matter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos;
using Norlerex.ADSHttp.AST12.XP.Infrastructure.ProgramInfo;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;


namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTGetProgramInfo))]
    public partial class Ast12GetProgramInfo : ASTGetProgramInfo
    {
        private readonly IScrewdrivingSequencesService SequencesService;
        private readonly ProgramStepToBlockNumber ProgramStepToBlockNumber;
        private readonly ProgramStepToFunctionNumber ProgramStepToFunctionNumber;

        [ImportingConstructor]
        public Ast12GetProgramInfo(IScrewdrivingSequencesService sequencesService, 
            ProgramStepToBlockNumber programStepToBlockNumber, 
            ProgramStepToFunctionNumber programStepToFunctionNumber)
        {
            ProgramStepToFunctionNumber = programStepToFunctionNumber;
            ProgramStepToBlockNumber = programStepToBlockNumber;
            SequencesService = sequencesService;
        }

        /// <summary>
        /// The host expects exactly 20 steps. Steps past the sequence's length are default
        /// ProgramStep entries, and steps after the 20th are dropped.
        /// </summary>
        private void FillProgramSteps(ProgramInfo programInfo, ScrewdrivingSequenceModel sequence)
        {
            var programSteps = new List<ProgramStep>();
            // The bound of 20 fixes the array length. For a 3-step sequence, i = 0 to 2 map the
            // real steps and i = 3 to 19 add 17 empty ones.
            for (var i = 0; i < 20; i++)
            {
                if (i >= sequence.SequenceSteps.Count)
                {
                    programSteps.Add(new ProgramStep());
                }
                else
                {
                    // Steps are read by position, so the sequence's own order becomes the host's
                    // step order.
                    var step = sequence.SequenceSteps[i];
                    var programStep = new ProgramStep()
                    {
                        Block = ProgramStepToBlockNumber.GetBlockNumberForStep(step.StepType),
                        Number = ProgramStepToFunctionNumber.GetFunctionNumberForStep(step)
                    };
                    programSteps.Add(programStep);
                }
            }
            // Any Steps array already on programInfo is replaced, not merged.
            programInfo.Steps = programSteps.ToArray();
        }

        /// <summary>
        /// StepCount is the real step count and can exceed the 20 filled steps. DirectionChange is
        /// cast straight to a byte.
        /// </summary>
        private static void FillGeneralParameters(ProgramInfo programInfo, ScrewdrivingSequenceModel sequence)
        {
            programInfo.HeadTitle = sequence.SequenceTitle;
            programInfo.HeadDir = (byte)sequence.DirectionChange;
            // With default unchecked arithmetic, a count above 65535 wraps; for example, 70000
            // becomes 4464.
            programInfo.StepCount = (ushort)sequence.SequenceSteps.Count;
        }
    }
}

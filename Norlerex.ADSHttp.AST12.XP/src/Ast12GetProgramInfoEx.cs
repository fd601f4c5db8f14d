/*
 * Builds the extended ProgramInfoEx struct for the host from a controller screwdriving sequence,
 * in the same way as the non-Ex version. For each step, ProgramStepExFactory fills the
 * step-specific fields, and then the two injected mappers set its block and function numbers.
 * FillGeneralParameters writes the header fields and a fixed torque unit into the same
 * ProgramInfoEx instance. The two helpers touch separate fields, so their order does not matter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.ADSHttp.AST12.XP.Infrastructure.ProgramInfo;
using Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTGetProgramInfoEx))]
    public partial class Ast12GetProgramInfoEx : ASTGetProgramInfoEx
    {
        private readonly IScrewdrivingSequencesService SequencesService;
        private readonly ProgramStepToBlockNumber ProgramStepToBlockNumber;
        private readonly ProgramStepToFunctionNumber ProgramStepToFunctionNumber;

        [ImportingConstructor]
        public Ast12GetProgramInfoEx(IScrewdrivingSequencesService sequencesService,
            ProgramStepToBlockNumber programStepToBlockNumber,
            ProgramStepToFunctionNumber programStepToFunctionNumber)
        {
            ProgramStepToFunctionNumber = programStepToFunctionNumber;
            ProgramStepToBlockNumber = programStepToBlockNumber;
            SequencesService = sequencesService;
        }

        /// <summary>
        /// Like the non-Ex version, this always yields 20 entries, padded with empty steps. The
        /// Block and Number fields are set after the factory call and override whatever the factory
        /// set.
        /// </summary>
        private void FillProgramSteps(ProgramInfoEx programInfoEx, ScrewdrivingSequenceModel sequence)
        {
            var programSteps = new List<ProgramStepEx>();
            // Exactly 20 entries are always produced. A 25-step sequence yields entries for steps
            // 0 to 19 only, and a 0-step sequence yields 20 empty entries.
            for (var i = 0; i < 20; i++)
            {
                if (i >= sequence.SequenceSteps.Count)
                {
                    // Padding comes from the factory's CreateEmpty rather than a plain
                    // constructor, so empty slots carry whatever defaults the factory sets.
                    programSteps.Add(ProgramStepExFactory.CreateEmpty());
                }
                else
                {
                    var step = sequence.SequenceSteps[i];
                    // The factory has to run first, because it creates the object that the next
                    // two lines then change.
                    var programStep = ProgramStepExFactory.CreateBySequenceStep(step);
                    programStep.Block = ProgramStepToBlockNumber.GetBlockNumberForStep(step.StepType);
                    programStep.Number = ProgramStepToFunctionNumber.GetFunctionNumberForStep(step);
                    programSteps.Add(programStep);
                }
            }
            // The list is copied into an array, so later changes to programSteps would not reach
            // programInfoEx.
            programInfoEx.Steps = programSteps.ToArray();
        }

        /// <summary>
        /// These header fields match the non-Ex version, with the torque unit added. The step count
        /// is the full sequence length, even when only 20 steps are filled.
        /// </summary>
        private static void FillGeneralParameters(ProgramInfoEx programInfoEx, ScrewdrivingSequenceModel sequence)
        {
            programInfoEx.HeadTitle = sequence.SequenceTitle;
            programInfoEx.HeadDir = (byte)sequence.DirectionChange;
            // With default unchecked arithmetic, a count above 65535 wraps instead of being
            // capped.
            programInfoEx.StepCount = (ushort)sequence.SequenceSteps.Count;
            // The torque unit is always reported as 0, whatever the controller's own setting is.
            programInfoEx.TorqueUnit = 0;
        }
    }
}

/*
 * Builds the ProgramStepEx struct for one screwdriving sequence step. CreateEmpty first presets
 * fields by type through reflection. CreateBySequenceStep then picks the mapper for the step's
 * runtime type, which overwrites only the fields that step uses and returns the updated copy.
 * Fields a step does not set therefore keep the preset values, and ramps mapped with a null
 * fallback keep the preset when the step has none.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Functions.Common;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using System.Reflection;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class ProgramStepExFactory
    {
        /// <summary>
        /// All fields of the ProgramStepEx struct have to be initialized because the C code wasn't initializing the struct when a new program step was added to a sequence
        /// so all the "max" fields had the value zero and the screwdriver operated to a wrong lower speed/angle/torque limit.
        /// </summary>
        public static ProgramStepEx CreateEmpty()
        {
            // new ProgramStepEx() zeroes every field; the loop below then replaces the zero for
            // byte, sbyte and double fields.
            var result = new ProgramStepEx();
            // Only public instance fields are visited. Properties, non-public fields and fields of
            // any other type are left at zero.
            var fields = typeof(ProgramStepEx).GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var fieldInfo in fields)
            {
                var fieldType = fieldInfo.FieldType;
                if (fieldType == typeof(byte))
                {
                    // result is passed by ref so the helper can write into this local struct
                    // instead of a copy. Bytes are set to 0, the same as their default.
                    CommonFunctions.SetMemberValueByName(ref result, fieldInfo.Name, (byte)0);
                }
                else if (fieldType == typeof(sbyte))
                {
                    // Every sbyte field becomes -128.
                    CommonFunctions.SetMemberValueByName(ref result, fieldInfo.Name, sbyte.MinValue);
                }
                else if (fieldType == typeof(double))
                {
                    // Every double field becomes double.MinValue, the most negative finite double.
                    CommonFunctions.SetMemberValueByName(ref result, fieldInfo.Name, double.MinValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Starts from the preset and lets at most one mapper overwrite it. A step of a type not
        /// listed, or a null step, matches no case and comes back as the plain preset.
        /// </summary>
        public static ProgramStepEx CreateBySequenceStep(IProgramStep programStep)
        {
            var result = CreateEmpty();

            // A type-pattern switch takes the first matching case, so if one listed step type
            // derives from another, the derived case must stay above its base.
            switch (programStep)
            {
                case ClampForceDetection clampForceDetection:
                    // Each mapper gets result by value and returns the filled copy, so the
                    // reassignment is what keeps its changes.
                    result = ClampForceDetectionSequenceToProgramInfoEx.Map(clampForceDetection, result);
                    break;
                case FastenDifferentialTorque fastenDifferentialTorque:
                    result = FastenDifferentialTorqueSequenceToProgramInfoEx.Map(fastenDifferentialTorque, result);
                    break;
                case FastenFrictionDependent fastenFrictionDependent:
                    result = FastenFrictionDependentSequenceToProgramInfoEx.Map(fastenFrictionDependent, result);
                    break;
                case FastenAngle fastenAngle:
                    result = FastenAngleSequenceToProgramInfoEx.Map(fastenAngle, result);
                    break;
                case LoosenAngle loosenAngle:
                    result = LoosenAngleSequenceToProgramInfoEx.Map(loosenAngle, result);
                    break;
                case FastenExternalStop fastenExternalStop:
                    result = FastenExternalStopSequenceToProgramInfoEx.Map(fastenExternalStop, result);
                    break;
                case LoosenExternalStop loosenExternalStop:
                    result = LoosenExternalStopSequenceToProgramInfoEx.Map(loosenExternalStop, result);
                    break;
                case FastenTorqueExtended fastenTorqueExtended:
                    result = FastenTorqueExtendedSequenceToProgramInfoEx.Map(fastenTorqueExtended, result);
                    break;
                case FastenTorque fastenTorque:
                    result = FastenTorqueSequenceToProgramInfoEx.Map(fastenTorque, result);
                    break;
                case Find find:
                    result = FindSequenceToProgramInfoEx.Map(find, result);
                    break;
                case FrictionMeasuring frictionMeasuring:
                    result = FrictionMeasuringSequenceToProgramInfoEx.Map(frictionMeasuring, result);
                    break;
                case HoldPosition holdPosition:
                    result = HoldPositionSequenceToProgramInfoEx.Map(holdPosition, result);
                    break;
                case Print print:
                    result = PrintSequenceToProgramInfoEx.Map(print, result);
                    break;
                case ResetOutPort resetOutPort:
                    result = ResetOutPortSequenceToProgramInfoEx.Map(resetOutPort, result);
                    break;
                case SaveValues saveValues:
                    result = SaveValuesSequenceToProgramInfoEx.Map(saveValues, result);
                    break;
                case SetOutPort setOutPort:
                    result = SetOutPortSequenceToProgramInfoEx.Map(setOutPort, result);
                    break;
                case WaitInPort waitInPort:
                    result = WaitInPortSequenceToProgramInfoEx.Map(waitInPort, result);
                    break;
                case Wait wait:
                    result = WaitSequenceToProgramInfoEx.Map(wait, result);
                    break;
            }

            return result;
        }
    }
}

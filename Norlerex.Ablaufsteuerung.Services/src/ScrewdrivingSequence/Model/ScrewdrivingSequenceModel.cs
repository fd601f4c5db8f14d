/*
 * Holds a whole screwdriving sequence, with its header values, errors, service parameters and
 * ordered steps, in a shape that both Json.NET and the Opc.UaFx data-type mapping can handle.
 * Lists are the working form, and for OPC they are exposed as arrays whose lengths sit in the
 * Opc*Length fields, which JSON ignores. PrepareSerialization refreshes those fields from the list
 * counts before serialization, and AssignFrom merges settings and steps from another model into
 * this one.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Newtonsoft.Json;
using Opc.UaFx;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    [OpcDataTypeMembers((OpcMemberOrigins)8)]
    public sealed class ScrewdrivingSequenceModel
    {
        /// <summary>
        /// These are the length fields named by the OpcDataTypeMemberLength attributes below, and
        /// within this class only PrepareSerialization writes them.
        /// </summary>
        [OpcDataTypeMember]
        [JsonIgnore]
        public int OpcErrorsLength;
        [OpcDataTypeMember]
        [JsonIgnore]
        public int OpcServiceParametersLength;
        [JsonIgnore]
        [OpcDataTypeMember]
        public int OpcSequenceStepsLength;

        public ScrewdrivingSequenceModel()
        {
            Errors = new List<ScrewdrivingSequenceError>();
            ServiceParameters = new List<string>();
            SequenceSteps = new List<IProgramStep>();
        }

        [OpcDataTypeMember]
        public string Units { get; set; }

        [OpcDataTypeMember]
        public int? SequenceId { get; set; }

        [OpcDataTypeMember]
        public int SequenceNumber { get; set; }

        [OpcDataTypeMember]
        public string SequenceTitle { get; set; }

        [OpcDataTypeMember]
        public string SequenceDescription { get; set; }

        [OpcDataTypeMember]
        public DirectionChange DirectionChange { get; set; }

        [OpcDataTypeMember]
        public ReloadOptions Reload { get; set; }

        [OpcDataTypeMember]
        public Plausibility Plausibility { get; set; }

        [OpcDataTypeMember]
        public bool IsValid { get; set; }

        [OpcDataTypeIgnoreMember]
        public List<ScrewdrivingSequenceError> Errors { get; }

        [OpcDataTypeIgnoreMember]
        public List<string> ServiceParameters { get; }

        [OpcDataTypeIgnoreMember]
        public List<IProgramStep> SequenceSteps { get; set; }

        [OpcDataTypeMemberLength(nameof(OpcErrorsLength))]
        [OpcDataTypeMember]
        [JsonIgnore]
        public ScrewdrivingSequenceError[] OpcErrors
        {
            get => Errors.ToArray();
            set { }
        }

        [OpcDataTypeMemberLength(nameof(OpcServiceParametersLength))]
        [OpcDataTypeMember]
        [JsonIgnore]
        public string[] OpcServiceParameters
        {
            get => ServiceParameters.ToArray();
            set { }
        }

        [OpcDataTypeMemberLength(nameof(OpcSequenceStepsLength))]
        [OpcDataTypeMember]
        [JsonIgnore]
        public object[] OpcSequenceSteps
        {
            // Upcasts each step to object for the OPC array. The setter casts each element back
            // and replaces the list, throwing InvalidCastException for any element that is not an
            // IProgramStep.
            get => SequenceSteps.Select(x => (object)x).ToArray();
            set => SequenceSteps = value.Select(x => (IProgramStep)x).ToList();
        }

        /// <summary>
        /// Called by serializers that honour OnSerializing callbacks, Json.NET among them. For
        /// example, two steps give OpcSequenceStepsLength 2, and a null SequenceSteps gives 0.
        /// </summary>
        [OnSerializing]
        private void PrepareSerialization(StreamingContext conetext)
        {
            OpcErrorsLength = Errors?.Count ?? 0;
            OpcServiceParametersLength = ServiceParameters?.Count ?? 0;
            OpcSequenceStepsLength = SequenceSteps?.Count ?? 0;
        }

        /// <summary>
        /// Copies four header values and appends the other model's step objects, shared rather than
        /// cloned, to the existing steps; one step here plus two there gives three. Units, ids,
        /// number, title, IsValid, errors and service parameters are left untouched.
        /// </summary>
        public void AssignFrom(ScrewdrivingSequenceModel model)
        {
            DirectionChange = model.DirectionChange;
            Reload = model.Reload;
            Plausibility = model.Plausibility;
            SequenceDescription = model.SequenceDescription;

            foreach (var screwdrivingSequenceStep in model.SequenceSteps)
            {
                SequenceSteps.Add(screwdrivingSequenceStep);
            }
        }
    }
}

/*
 * Turns a JSON program step into the concrete IProgramStep class named by its StepType property.
 * ReadJson buffers the object, and Create parses the StepType text into the enum and looks up the
 * class in the static TypeMapper. Activator builds that class through its parameterless
 * constructor, and the serializer then fills its members from the same JSON. TypeMapper is filled
 * once and is only read afterwards.
 */
using System;
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters
{
    public sealed class SequenceStepJsonConverter : CustomCreationConverter<IProgramStep>
    {
        /// <summary>
        /// Filled once by the type initialiser. A StepType without an entry here throws
        /// KeyNotFoundException when it is read.
        /// </summary>
        private static readonly IDictionary<StepType, Type> TypeMapper = new Dictionary<StepType, Type>();

        static SequenceStepJsonConverter()
        {
            // The runtime runs this once, before first use, even when the first reads run at the
            // same time.
            InitializeTypeMappers();
        }

        private static void InitializeTypeMappers()
        {
            TypeMapper.Add(StepType.FastenTorque, typeof(FastenTorque));
            TypeMapper.Add(StepType.FastenAngle, typeof(FastenAngle));
            TypeMapper.Add(StepType.LoosenAngle, typeof(LoosenAngle));
            TypeMapper.Add(StepType.ClampForceDetection, typeof(ClampForceDetection));
            TypeMapper.Add(StepType.DisplayValues, typeof(DisplayValues));
            TypeMapper.Add(StepType.FastenDifferentialTorque, typeof(FastenDifferentialTorque));
            TypeMapper.Add(StepType.FastenExternalStop, typeof(FastenExternalStop));
            TypeMapper.Add(StepType.FastenFrictionDependent, typeof(FastenFrictionDependent));
            TypeMapper.Add(StepType.FastenTorqueExtended, typeof(FastenTorqueExtended));
            TypeMapper.Add(StepType.Find, typeof(Find));
            TypeMapper.Add(StepType.FrictionMeasuring, typeof(FrictionMeasuring));
            TypeMapper.Add(StepType.HoldPosition, typeof(HoldPosition));
            TypeMapper.Add(StepType.Wait, typeof(Wait));
            TypeMapper.Add(StepType.WaitInPort, typeof(WaitInPort));
            TypeMapper.Add(StepType.LoosenExternalStop, typeof(LoosenExternalStop));
            TypeMapper.Add(StepType.Print, typeof(Print));
            TypeMapper.Add(StepType.ProcessData, typeof(ProcessData));
            TypeMapper.Add(StepType.ResetOutPort, typeof(ResetOutPort));
            TypeMapper.Add(StepType.SaveValues, typeof(SaveValues));
            TypeMapper.Add(StepType.SetOutPort, typeof(SetOutPort));
        }

        /// <summary>
        /// Returns null; ReadJson here uses the two-argument overload instead, so this one only
        /// satisfies the base class.
        /// </summary>
        public override IProgramStep Create(Type objectType)
        {
            return null;
        }

        /// <summary>
        /// Example: a stepType of fastenangle matches the property name and the enum name ignoring
        /// case, parses to StepType.FastenAngle and yields a new FastenAngle. A missing StepType
        /// property leaves the string null, and Enum.Parse then throws ArgumentNullException.
        /// </summary>
        public IProgramStep Create(Type objectType, JObject jObject)
        {
            var stepTypeToken = jObject.GetValue(nameof(IProgramStep.StepType), StringComparison.OrdinalIgnoreCase);
            var stepTypeString = stepTypeToken?.Value<string>();

            return (IProgramStep) Activator.CreateInstance(TypeMapper[ConvertToStepType(stepTypeString)]);
        }

        private static StepType ConvertToStepType(string stepType)
        {
            // Parsing ignores case and also accepts numeric text, so a number that is not a named
            // StepType still parses and then fails the TypeMapper lookup.
            return (StepType) Enum.Parse(typeof(StepType), stepType, true);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            var target = Create(objectType, jObject);
            // Populate writes into the instance already chosen, so the converter only decides the
            // class and the normal member mapping does the rest.
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }
    }
}

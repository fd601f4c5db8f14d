/*
 * Converts the ISequenceStep interface to and from JSON with System.Text.Json by choosing a
 * concrete step class. Reading looks at the stepType property and deserializes the whole object as
 * SequenceShowMessage or SequenceFastenPosition; writing serializes the step as its concrete class
 * in camelCase. Both directions build their own options with string enums and ignore the options
 * passed in.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;

namespace Norlerex.Pks.Services.Hardware.Sequences.Model
{
    public class SequenceJsonConverter : JsonConverter<ISequenceStep>
    {
        public override ISequenceStep Read(ref Utf8JsonReader reader, System.Type typeToConvert,
            JsonSerializerOptions options)
        {
            var document = JsonDocument.ParseValue(ref reader);

            // GetProperty is case-sensitive and throws if the object has no stepType property, so
            // incoming JSON must use exactly that name.
            var stepType = document.RootElement.GetProperty("stepType").GetString();

            var serializerOptions = new JsonSerializerOptions();
            serializerOptions.PropertyNameCaseInsensitive = true;
            serializerOptions.Converters.Add(new JsonStringEnumConverter());

            // Only ShowMessage, in any letter case, selects the message class; every other value,
            // unknown ones included, is read as a fasten-position step.
            if (stepType.IsTheSameIgnoreCase(StepType.ShowMessage.ToString()))
                return JsonSerializer.Deserialize<SequenceShowMessage>(document.RootElement.ToString(), serializerOptions);

            return JsonSerializer.Deserialize<SequenceFastenPosition>(document.RootElement.ToString(), serializerOptions);
        }

        public override void Write(Utf8JsonWriter writer, ISequenceStep value, JsonSerializerOptions options)
        {
            // Declared as object so the serializer writes the properties of the runtime type
            // rather than only the interface members.
            object objectToWrite;
            if (value.StepType == StepType.FastenPosition)
                objectToWrite = (SequenceFastenPosition) value;
            else
                objectToWrite = (SequenceShowMessage) value;

            var serializerOptions = new JsonSerializerOptions();
            serializerOptions.PropertyNameCaseInsensitive = true;
            serializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            serializerOptions.Converters.Add(new JsonStringEnumConverter());
            JsonSerializer.Serialize(writer, objectToWrite, serializerOptions);
        }
    }
}

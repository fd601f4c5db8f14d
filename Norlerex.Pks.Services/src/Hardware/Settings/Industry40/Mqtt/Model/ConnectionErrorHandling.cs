/*
 * System.Text.Json writes this enum as its member names, so renaming a member changes the JSON.
 */
using System.Text.Json.Serialization;

namespace Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ConnectionErrorHandling
    {
        Buffer, Ignore
    }
}

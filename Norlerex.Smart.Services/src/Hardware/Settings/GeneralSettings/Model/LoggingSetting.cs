/*
 * The attribute makes System.Text.Json write member names instead of numbers, so renaming a member
 * changes the JSON.
 */
using System.Text.Json.Serialization;

namespace Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum LoggingSetting
{
    OnlyAtError = 0,
    Never = 1,
    Always = 2
}

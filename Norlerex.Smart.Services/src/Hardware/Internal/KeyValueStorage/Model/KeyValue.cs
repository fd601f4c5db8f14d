namespace Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage.Model;

/// <summary>
/// One key and its string value, as the key-value storage reads and writes it.
/// </summary>
public sealed class KeyValue
{
    public string Key { get; set; }
    public string Value { get; set; }

    public KeyValue() { }

    public KeyValue(string key, string value)
    {
        Key = key;
        Value = value;
    }
}

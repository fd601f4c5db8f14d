namespace Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage.Model
{
    /// <summary>
    /// One key and its string value of the key-value storage.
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
}

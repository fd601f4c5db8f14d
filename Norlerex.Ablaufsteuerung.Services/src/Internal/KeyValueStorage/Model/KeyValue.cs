/*
 * Pairs a storage key with its string value. It is the body that CreateOrUpdateKey posts.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.KeyValueStorage.Model
{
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

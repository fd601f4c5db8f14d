/*
 * Converts an object to TValue through a JSON text round trip, without passing
 * JsonConverterProvider's settings.
 */
using Newtonsoft.Json;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure
{
    public static class JsonHelper
    {
        public static TValue DeserializePayloadContent<TValue>(this object content)
        {
            var text = JsonConvert.SerializeObject(content);
            return JsonConvert.DeserializeObject<TValue>(text);
        }
    }
}

/*
 * Translates the project's own Encoding enumeration into the matching System.Text.Encoding through
 * a lookup table that the static constructor fills once per process. Instances hold no state, so
 * every EncodingMapper reads the same shared table.
 */
using System.Collections.Generic;

namespace Norlerex.Smart.WebApi.OpcUa.Objects;

public class EncodingMapper
{
    static EncodingMapper()
    {
        Cache = new Dictionary<Encoding, System.Text.Encoding>();

        Cache.Add(Encoding.Ascii, System.Text.Encoding.ASCII);
        Cache.Add(Encoding.BigEndianUnicode, System.Text.Encoding.BigEndianUnicode);
        Cache.Add(Encoding.Latin1, System.Text.Encoding.Latin1);
        Cache.Add(Encoding.Unicode, System.Text.Encoding.Unicode);
        Cache.Add(Encoding.Utf32, System.Text.Encoding.UTF32);
        Cache.Add(Encoding.Utf8, System.Text.Encoding.UTF8);
        Cache.Add(Encoding.Utf7, System.Text.Encoding.UTF7);
        Cache.Add(Encoding.Default, System.Text.Encoding.Default);
    }

    public System.Text.Encoding GetEncodingFromEncodingEnum(Encoding encoding)
    {
        // The dictionary indexer throws KeyNotFoundException for an enum value that has no entry
        // in the table.
        return Cache[encoding];
    }

    private static Dictionary<Encoding, System.Text.Encoding> Cache;
}

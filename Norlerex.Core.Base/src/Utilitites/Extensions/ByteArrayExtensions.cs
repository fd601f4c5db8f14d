/*
 * Splits a byte array into its text lines by reading it through a stream reader.
 */
using System.Collections.Generic;
using System.IO;

namespace Norlerex.Core.Base.Utilitites.Extensions;
public static class ByteArrayExtensions
{
    /// <summary>
    /// Decodes as UTF-8 unless a byte order mark says otherwise. Lines end at \n, \r or \r\n, so
    /// "a\r\nb\n" gives ["a","b"]. An empty array gives an empty list.
    /// </summary>
    public static List<string> ToStringList(this byte[] byteArray)
    {
        var list = new List<string>();

        using (var stream = new MemoryStream(byteArray))
        {
            var reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                list.Add(line);
            }
        }

        return list;
    }
}

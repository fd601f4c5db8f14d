/*
 * Provides byte-array conversions as a category nested under "Utilities". Base64 and hexadecimal
 * conversions go straight through System.Convert. GetBytes and GetString first resolve the
 * caller's Encoding enum value through EncodingMapper and then encode or decode with that
 * encoding.
 */
using System;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Utilities.ByteArrayOperations;

public class ByteArrayOperationsCategory : IOpcCategory
{
    private readonly EncodingMapper EncodingMapper = new EncodingMapper();

    public string Identifier => "ByteArrayOperations";
    public string ParentIdentifier => "Utilities";
    public string NameLanguageIdentifier => "ByteArrayOperations";
    public int SortPriority => 1;
    public string OptionalBadgeIconIdentifier => null;
    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public byte[] ConvertFromBase64String(string stringToConvert)
    {
        return Convert.FromBase64String(stringToConvert);
    }

    public string ConvertToBase64String(byte[] byteArrayToConvert)
    {
        return Convert.ToBase64String(byteArrayToConvert);
    }

    public byte[] ConvertFromHexString(string stringToConvert)
    {
        // Needs an even number of hex digits with no prefix or separators, in either case; for
        // example, "0aFF" gives the two bytes 0x0A and 0xFF.
        return Convert.FromHexString(stringToConvert);
    }

    public string ConvertToHexString(byte[] byteArrayToConvert)
    {
        return Convert.ToHexString(byteArrayToConvert);
    }

    public byte[] GetBytes(string stringToConvert, Encoding encoding)
    {
        // An enum value missing from the mapper's table throws KeyNotFoundException before any
        // bytes are produced.
        return EncodingMapper.GetEncodingFromEncodingEnum(encoding).GetBytes(stringToConvert);
    }

    public string GetString(byte[] byteArrayToConvert, Encoding encoding)
    {
        return EncodingMapper.GetEncodingFromEncodingEnum(encoding).GetString(byteArrayToConvert);
    }
}

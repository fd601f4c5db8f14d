/*
 * Enum of text encoding names; inside this namespace it hides System.Text.Encoding.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects;

public enum Encoding
{
    Ascii,
    BigEndianUnicode,
    Default,
    Latin1,
    Unicode,
    Utf32,
    Utf7,
    Utf8
}

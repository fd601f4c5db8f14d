/*
 * Mutable value type grouping a language string, user level, IP bytes, port, and window position
 * and size.
 */
namespace Norlerex.ADS.PFCI
{
    struct Parameter
    {
        public string Language;
        public short UsrLVL;
        public byte[] IP;
        public short Port;
        public short x;
        public short y;
        public short Width;
        public short Height;
    }
}

/*
 * Hardware kinds passed to the GetDownloaderFor and GetSenderFor selectors; None is 0, the
 * default.
 */
namespace Norlerex.Ast.Communication.HardwareDetection
{
    public enum HardwareType
    {
        None,
        Ast5,
        Ast5S,
        Ast6,
        Asti6,
        Ast10,
        Ast11,
        Ast40,
        Ast12
    }
}

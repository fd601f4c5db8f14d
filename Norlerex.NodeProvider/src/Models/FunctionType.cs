/*
 * Call kinds read from ApiMethodAttribute; Invalid marks methods to skip.
 */
namespace Norlerex.NodeProvider.Models
{
    public enum FunctionType
    {
        Get,
        Post,
        WebsocketGet,
        WebsocketPost,
        Delete,
        Invalid
    }
}

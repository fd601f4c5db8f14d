// The procedure controllers import these namespaces; nothing in them is called.
namespace Norlerex.Smart.Website.Infrastructure.Controllers.FileHandling
{
    internal static class NamespaceDoc { }
}

namespace Norlerex.Smart.Website.Infrastructure.ModalExtensions.TelerikWindows
{
    internal static class NamespaceDoc { }
}

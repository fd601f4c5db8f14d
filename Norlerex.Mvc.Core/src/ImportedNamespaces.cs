// The Smart website's controllers import these namespaces; nothing in them is called.
namespace Norlerex.Mvc.Core.Controllers
{
    internal static class NamespaceDoc { }
}

namespace Norlerex.Mvc.Core.Extensions.FileHandling
{
    internal static class NamespaceDoc { }
}

namespace Norlerex.Mvc.Core.Extensions.FileHandling.Model
{
    internal static class NamespaceDoc { }
}

namespace Norlerex.Mvc.Core.Extensions.StringExtensions
{
    internal static class NamespaceDoc { }
}

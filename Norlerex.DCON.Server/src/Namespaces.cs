// Namespaces the files import that hold none of the types they use.
namespace Norlerex.DCON.Interface { }
namespace Norlerex.DCON.Server.Infrastructure.Analytics { }
namespace Norlerex.DCON.Server.Infrastructure.Interfaces { }
namespace Norlerex.DCON.Server.Infrastructure.Server { }
namespace Norlerex.DCON.Common.Utilities { }
namespace Norlerex.DCON.Common.LocalPlugins.Structs.FileSearch { }
namespace Norlerex.Licence.Core { }
namespace Norlerex.License.Core.Excel { }
namespace ADS_Device { }

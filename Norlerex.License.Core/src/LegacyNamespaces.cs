// Older names under which the files import the licence model (Norlerex.License.Model). A project
// whose files use them compiles this file in.
global using Norlerex.License.Model;
global using Norlerex.License.Model.EzmAlgorithm.V1Algorithm;
global using Norlerex.License.Model.Infrastructure;

namespace Norlerex.License.Core.Model { }
namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm.V1Algorithm { }
namespace Norlerex.License.Core.Services.Licence.EzmAlgorithm.AlgorithmLicenseInformation { }
namespace Norlerex.Licence.Core { }
namespace Norlerex.License.Core.Excel { }

// The licence core's activation exception, under the name this program's files use.
global using ActivateLicenceException = Norlerex.License.Core.Services.Activation.ActivateLicenceException;

namespace Norlerex.DrariNo.Integration.Views.LicenceActivation.Exceptions
{
}

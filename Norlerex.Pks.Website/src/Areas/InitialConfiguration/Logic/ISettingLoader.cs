using System.Threading.Tasks;
using Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration.Logic
{
	public interface ISettingLoader
	{
		Task<WizardViewModel> LoadSetting(string redirectUrl);
	}
}

using System.Threading.Tasks;
using Norlerex.Pks.Website.Areas.InitialConfiguration.ViewModels;

namespace Norlerex.Pks.Website.Areas.InitialConfiguration.Logic
{
	public interface ISettingSaver
	{
		Task Save(WizardViewModel model);

		Task ChangeLanguage(string language);

		Task SaveNetworkSettings(WizardViewModel model);
	}
}

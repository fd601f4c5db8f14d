/*
 * Builds the initial-configuration wizard's view model from a given redirect address.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.Logic
{
	public interface ISettingLoader
  {
    Task<WizardViewModel> LoadSetting(Uri redirectUrl);
  }
}

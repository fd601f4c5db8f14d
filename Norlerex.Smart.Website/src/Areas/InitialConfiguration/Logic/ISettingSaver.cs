/*
 * Persists a filled-in wizard view model and changes the language, both asynchronously.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.Logic
{
  public interface ISettingSaver
  {
    Task Save(WizardViewModel model);

    Task ChangeLanguage(string language);
  }
}

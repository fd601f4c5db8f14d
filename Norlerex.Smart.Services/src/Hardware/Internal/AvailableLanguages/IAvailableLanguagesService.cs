/*
 * Contract with one call that returns the available languages as a mutable list of SingleLanguage
 * items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages;

public interface IAvailableLanguagesService
{
    Task<List<SingleLanguage>> GetAvailableLanguages();
}

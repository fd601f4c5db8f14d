/*
 * Declares one asynchronous call that returns the available languages as a list of SingleLanguage
 * entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages
{
    public interface IAvailableLanguagesService
    {
        Task<List<SingleLanguage>> GetAvailableLanguages();
    }
}

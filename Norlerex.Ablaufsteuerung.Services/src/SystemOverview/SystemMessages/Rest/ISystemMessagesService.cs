/*
 * Declares reading, fetching one and clearing system messages under
 * /systemoverview/systemmessages, and listing every possible message for a language.
 * GetSystemMessages and DeleteSystemMessages share the interface path and are told apart only by
 * Get versus Delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest
{
    [ApiPath("/systemoverview/systemmessages")]
    public interface ISystemMessagesService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<SystemMessagesModel> GetSystemMessages();

        [ApiPath("/systemoverview/systemmessages/{systemmessageid}")]
        [ApiMethod(ApiMethod.Get)]
        Task<SystemMessage> GetSystemMessage(int messageId);

        [ApiMethod(ApiMethod.Delete)]
        Task DeleteSystemMessages();

        /// <summary>
        /// The placeholder here is {lang}, while the parameter carrying the language is
        /// twoLetterIsoCode.
        /// </summary>
        [ApiPath("/systemoverview/allpossiblesystemmessages/{lang}")]
        [ApiMethod(ApiMethod.Get)]
        Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode);
    }
}

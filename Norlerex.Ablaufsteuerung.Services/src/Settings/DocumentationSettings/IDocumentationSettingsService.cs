/*
 * Declares reading and saving the documentation setting: a Get returning DocumentationModel, a
 * Post-tagged save taking the model, and an untagged overload taking a string.
 */
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DocumentationSettings
{
    [ApiPath("/settings/documentation")]
    public interface IDocumentationSettingsService
    {
        [ApiMethod(ApiMethod.Get)]
        Task<DocumentationModel> GetDocumentationSetting();

        [ApiMethod(ApiMethod.Post)]
        Task SaveDocumentationSetting(DocumentationModel documentationSetting);

        Task SaveDocumentationSetting(string documentationSetting);
    }
}

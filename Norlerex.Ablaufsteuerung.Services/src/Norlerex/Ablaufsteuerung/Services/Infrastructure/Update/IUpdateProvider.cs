/*
 * Declares the update check: whether to check, whether a newer version exists, alert and footer
 * texts, and storing and reading an UpdateResult.
 */
using System.Threading.Tasks;
using Norlerex.Update.Client.Model;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.Update
{
    public interface IUpdateProvider
    {
        Task<bool> ShouldCheckForUpdates();

        string GetInfoTextForAlert();

        string GetInfoTextForFooter();

        Task<bool> HasNewerVersion();

        Task SetUpdateResult(UpdateResult updateResult);

        Task<UpdateResult> GetUpdateResult();
    }
}

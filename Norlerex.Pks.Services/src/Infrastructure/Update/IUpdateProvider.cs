using System.Threading.Tasks;
using Norlerex.Update.Client.Model;

namespace Norlerex.Pks.Services.Infrastructure.Update
{
    public interface IUpdateProvider
    {
        Task<bool> ShouldCheckForUpdates(string installedVersion);

        string GetInfoTextForAlert();

        string GetInfoTextForFooter();

        Task<bool> HasNewerVersion(string installedVersion);

        Task SetUpdateResult(UpdateResult updateResult);

        Task<UpdateResult> GetUpdateResult();
    }
}

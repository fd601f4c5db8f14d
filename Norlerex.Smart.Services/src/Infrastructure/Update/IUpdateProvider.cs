using System.Threading.Tasks;
using Norlerex.Update.Client.Model;

namespace Norlerex.Smart.Services.Infrastructure.Update;

public interface IUpdateProvider
{
    /// <summary>
    /// This method will determine if the application is allowed to check the update endpoint
    /// </summary>
    Task<bool> ShouldCheckForUpdates();

    /// <summary>
    /// This method returns an alert text, if there is a new version for the alert box
    /// </summary>
    string GetInfoTextForAlert();

    /// <summary>
    /// This method returns the text for the footer update text
    /// </summary>
    string GetInfoTextForFooter();

    /// <summary>
    /// This method will determine if there is a update for the application
    /// </summary>
    Task<bool> HasNewerVersion();

    /// <summary>
    /// Stores and reads the result of the last update.
    /// </summary>
    Task SetUpdateResult(UpdateResult updateResult);
    Task<UpdateResult> GetUpdateResult();
}

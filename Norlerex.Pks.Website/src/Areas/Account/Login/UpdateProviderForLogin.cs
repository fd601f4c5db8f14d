using Norlerex.Pks.Services;
using Norlerex.Pks.Services.Infrastructure.Update;
using Norlerex.Update.Client.Model;
using Norlerex.Update.Client.Check;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Account.Login
{
  public class UpdateProviderForLogin
  {
    private readonly IUpdateProvider UpdateProvider;

    public UpdateProviderForLogin(IUpdateProvider updateProvider)
    {
      UpdateProvider = updateProvider;
    }

    public virtual async Task SafeSetUpdate(LoginModel loginModel)
    {
      if (loginModel.UpdateJson == null)
        return;

      try
      {
        UpdateResult updateResult = JsonSerializer.Deserialize<UpdateResult>(loginModel.UpdateJson);
        await UpdateProvider.SetUpdateResult(updateResult);
        await GetUpdateDetails(loginModel);
      }
      catch (Exception)
      {
      }
    }

    public void PrepareUpdateCheck(LoginModel loginModel)
    {

      loginModel.CheckOnUpdateUrl = UpdateCheckerFactory.ForPks(SoftwareVersionInfo.VersionNumber).GetUpdateUrl();
    }

    private async Task GetUpdateDetails(LoginModel loginModel)
    {
      UpdateResult updateResult = await UpdateProvider.GetUpdateResult();
      loginModel.UpdateNewestVersion = updateResult.NewestVersionNumber;
      loginModel.UpdateChangeLogUrl = new Uri(updateResult.ChangeLogUrl);
    }
  }
}

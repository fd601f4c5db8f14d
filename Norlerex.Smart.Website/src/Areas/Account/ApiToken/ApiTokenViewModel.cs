/*
 * Carries the API token to the Index view, along with the settings for the button that opens the
 * create-token modal.
 */
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Website.Areas.Account.ApiToken
{
  public sealed class ApiTokenViewModel
  {
    [LocalizedDisplayName("ApiToken")]
    public string ApiToken { get; set; }



    /// <summary>
    /// Getter-only and set in the constructor, so every instance carries the same button settings.
    /// </summary>
    public ModalIconButtonInfo GenerateNewApiTokenButtonInfo { get; }

    public ApiTokenViewModel()
    {
      GenerateNewApiTokenButtonInfo = new ModalIconButtonInfo("ApiTokenCreateToken", Norlerex.Mvc.Core.Extensions.HtmlHelper.Model.ButtonType.Primary, string.Empty, "CreateApiTokenModal");

    }
  }
}

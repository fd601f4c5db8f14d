/*
 * Shows the update notice. Index asks the update provider for its result and copies the change log
 * address and the newest version number into the view model. The view model also picks a contact
 * mail address based on the current culture.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Infrastructure.Update;
using Norlerex.Update.Client.Model;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;

namespace Norlerex.Smart.Website.Areas.UpdateAvailable;

public class UpdateAvailableController : UpdateAvailableBaseController
{
    private readonly IUpdateProvider UpdateProvider;

    public UpdateAvailableController(IUpdateProvider updateProvider)
    {
        UpdateProvider = updateProvider;
    }

    //GET: UpdateAvailable/UpdateAvailable/
    public async Task<IActionResult> Index()
    {
        UpdateResult updateResult = await UpdateProvider.GetUpdateResult();

        var viewModel = new UpdateAvailableViewModel
        {
            ChangeLogUrl = new Uri(updateResult.ChangeLogUrl, UriKind.RelativeOrAbsolute),
            VersionNumber = updateResult.NewestVersionNumber,
        };
        return View(viewModel);
    }
}

public class UpdateAvailableViewModel
{
    public Uri? ChangeLogUrl { get; set; }
    public string? VersionNumber { get; set; }

    public string MailToLink { get
        {
            // Only a culture name matching "de" picks the first address; every other culture gets
            // the second.
            return CultureInfo.CurrentCulture.Name.IsTheSameIgnoreCase("de") ? "sales@company.example" : "export@company.example";
        } 
    }
}

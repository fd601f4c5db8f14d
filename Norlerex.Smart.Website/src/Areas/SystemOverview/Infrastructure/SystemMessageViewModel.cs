/*
 * Turns a SystemMessage from the service layer into display strings with localized labels. It is
 * used by both the detail page and the overview grid. The mapping formats the date, translates the
 * category and prepares the solution text for HTML line breaks.
 */
using System.ComponentModel.DataAnnotations;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;

namespace Norlerex.Smart.Website.Areas.SystemOverview.Infrastructure;

public sealed class SystemMessageViewModel
{
    [LocalizedDisplayName("SystemMessagesPrimaryKey")]
    public int SystemMessageId { get; set; }

    [DisplayFormat(DataFormatString = "{0:G}")]
    [LocalizedDisplayName("SystemMessagesDateTime")]
    public string OccuredOn { get; set; }

    [LocalizedDisplayName("SystemMessagesCategory")]
    public string Category { get; set; }

    [LocalizedDisplayName("SystemMessagesErrorCode")]
    public int ErrorCode { get; set; }

    [LocalizedDisplayName("SystemMessagesMessageTitle")]
    public string MessageTitle { get; set; }

    [LocalizedDisplayName("SystemMessagesPossibleSolution")]
    public string PossibleSolution { get; set; }

    public static SystemMessageViewModel ToViewModel(SystemMessage systemMessage, ITranslationService translationService)
    {
        var viewModel = new SystemMessageViewModel();
        // A null id leaves SystemMessageId at its default of 0.
        if (systemMessage.SystemMessageId is not null)
            viewModel.SystemMessageId = (int)systemMessage.SystemMessageId;
        // The date becomes a string here in the request's current culture, so the view receives
        // text that is already formatted.
        viewModel.OccuredOn = systemMessage.OccuredOn.ToString(System.Globalization.CultureInfo.CurrentCulture);
        // The category is translated through a composed key; for example, category "Network" looks
        // up "SystemMessagesCategoryNetwork".
        viewModel.Category = translationService.Translate("SystemMessagesCategory" + systemMessage.Category);
        viewModel.ErrorCode = systemMessage.ErrorCode;
        viewModel.MessageTitle = systemMessage.MessageTitle;
        // Each "\n" becomes "<br />" so the view can show line breaks; a null solution stays null.
        viewModel.PossibleSolution = systemMessage.PossibleSolution?.Replace("\n", "<br />", StringComparison.InvariantCulture);
        return viewModel;
    }
}

/*
 * Flattens a system message from the REST service into display-ready strings for the list and
 * detail pages, with localized column names.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages;
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Norlerex.Core.Internationalisation.Language;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Norlerex.Pks.Website.Areas.SystemOverview.Infrastructure
{
    public sealed class SystemMessageViewModel
    {
        [LocalizedDisplayName("SystemMessagesPrimaryKey")]
        public int SystemMessageId { get; set; }

        [LocalizedDisplayName("SystemMessagesDateTime")]
        [DisplayFormat(DataFormatString = "{0:G}")]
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
            var model = new SystemMessageViewModel();
            // A missing id leaves SystemMessageId at its default of 0.
            if (systemMessage.SystemMessageId != null) model.SystemMessageId = systemMessage.SystemMessageId.Value;
            // The timestamp becomes text here, in the request's current culture, so the view
            // receives an already formatted string.
            model.OccuredOn = systemMessage.OccuredOn.ToString(CultureInfo.CurrentCulture);
            // Category is appended to a translation key, e.g. a category printing as "Warning" is
            // looked up as "SystemMessagesCategoryWarning".
            model.Category = translationService.Translate("SystemMessagesCategory" + systemMessage.Category);
            model.ErrorCode = systemMessage.ErrorCode;
            model.MessageTitle = systemMessage.MessageTitle;

            // Each "\n" becomes an HTML line break so multi-line solutions keep their lines, e.g.
            // "a\nb" gives "a<br />b"; a null solution stays null.
            model.PossibleSolution = systemMessage.PossibleSolution?.Replace("\n", @"<br />");

            return model;
        }
    }
}

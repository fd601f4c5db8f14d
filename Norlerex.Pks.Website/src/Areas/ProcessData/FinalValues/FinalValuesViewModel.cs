/*
 * Turns the service's final-values model into list rows and button settings for the page. Each row
 * gets a translated status text and a date formatted for the current culture. When a model is
 * given, the delete-all button is always built, but the download-all button only when the model
 * carries a zip address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.HtmlHelper;
using Norlerex.Mvc.Core.Extensions.HtmlHelper.Model;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;

namespace Norlerex.Pks.Website.Areas.ProcessData.FinalValues
{


    public sealed class FinalValuesViewModel
    {
        public FinalValuesViewModel(FinalValuesModel finalValuesModel, ITranslationService translationService)
        {
            FinalValues = new List<FinalValueViewModel>();

            // A null model leaves the list empty and both buttons null.
            if (finalValuesModel == null) return;

            if (finalValuesModel.FinalValues != null)
            {
                // Both status texts are translated once and shared by every row.
                var ioText = translationService.Translate("FinalValueStateIo");
                var nioText = translationService.Translate("FinalValueStateNio");
                
                foreach (var finalValue in finalValuesModel.FinalValues)
                {
                    FinalValues.Add(FinalValueViewModel.ToViewModel(finalValue, ioText, nioText));
                }
            }
          
            FinalValuesZipUri = finalValuesModel.AllFinalValues;
               
            DeleteAllFinalValuesButtonInfo = new ModalIconButtonInfo(translationService.Translate("FinalValuesDeleteAll"),
                ButtonType.Danger, "delete"
                , "DeleteAllFinalValuesModal");


            // Without a zip address, DownloadAllFinalValuesButtonInfo stays null.
            if (FinalValuesZipUri != null)
            {
                // AbsoluteUri needs an absolute address; on a relative Uri it throws
                // InvalidOperationException.
                DownloadAllFinalValuesButtonInfo = new HrefIconButtonInfo(translationService.Translate("FinalValuesDownloadAll"),
                    ButtonType.Success, "download",
                    FinalValuesZipUri.AbsoluteUri);
            }
        }

        public Uri FinalValuesZipUri { get; set; }
        public List<FinalValueViewModel> FinalValues { get; }
        public ModalIconButtonInfo DeleteAllFinalValuesButtonInfo { get; }
        public HrefIconButtonInfo DownloadAllFinalValuesButtonInfo { get; }
    }


    public sealed class FinalValueViewModel
    {
        public int Id { get; set; }

        [LocalizedDisplayName(LanguageKey.SystemMessagesDateTime)]
        public string Date { get; set; }

        [LocalizedDisplayName(LanguageKey.FinalValuesStatus)]
        public string Status { get; set; }

        public static FinalValueViewModel ToViewModel(FinalValue domainModel, string ioText, string nioText)
        {
           
            // Only ComponentStatus.IO maps to the IO text; every other status shows the NIO text.
            var status = domainModel.Status == ComponentStatus.IO ? ioText 
                                                                       : nioText;

            // The date is formatted with the current thread's culture, so the same value can read
            // differently for different languages.
            return new FinalValueViewModel
            {
                Id = domainModel.Id,
                Date = domainModel.Date.ToString(CultureInfo.CurrentCulture),
                Status = status
            };
        }
    }
}

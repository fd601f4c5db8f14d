/*
 * Serves a page listing the final values stored on the device, and lets the user delete all of
 * them or download one as a CSV file. Index only redirects to DeviceStoredFiles, which gets the
 * list from the service and wraps it in a FinalValuesViewModel. DeviceStoredFiles can also show a
 * success alert, given as a translation key. After a successful delete the action redirects back
 * with such a key. A failed delete or download renders the list again within the same request and
 * adds a failure alert.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.ProcessData.FinalValues
{
    public sealed class FinalValuesController:ProcessDataBaseController
    {
        private readonly IFinalValuesService FinalValuesService;
        private readonly ITranslationService TranslationService;
       
        public FinalValuesController(IFinalValuesService allFinalValuesService, ITranslationService translationService)
        {
            FinalValuesService = allFinalValuesService;
            TranslationService = translationService;
        
        }

        [HttpGet]
        public ActionResult Index()
        {
            return RedirectToAction(nameof(DeviceStoredFiles));
        }
        
        [HttpGet]
        public async Task<ActionResult> DeviceStoredFiles(string messageKey = "")
        {
            
            try
            {
                var model = await GetFinalValuesViewModel();

                // messageKey is a translation key, not display text; an empty key shows the page
                // without an alert.
                return string.IsNullOrEmpty(messageKey)
                    ? View(nameof(DeviceStoredFiles), model)
                    : View(nameof(DeviceStoredFiles), model).WithSuccess(TranslationService.Translate(messageKey));
            }
            catch (Exception e)
            {
                // On failure the view gets no model, only the failure alert.
                return View(nameof(DeviceStoredFiles)).WithFailure(TranslationService,e);
            }
        }
        
       
      
        [HttpPost]
        public async Task<IActionResult> DeleteAllFinalValues()
        {
            try
            {
                await FinalValuesService.DeleteAllFinalValues();
                
                
                // Redirecting after the POST makes the browser reload the list with a GET, and the
                // success text travels as a key in the query string.
                return RedirectToAction(nameof(DeviceStoredFiles), "FinalValues",new {messageKey = "FinalValuesSuccessfullyDeletedAll"});
            }
            catch (Exception e)
            {
                // Renders the list again within this request, so the page shows the current list
                // together with the failure alert.
                var renderedHtml = await DeviceStoredFiles();
                return renderedHtml.WithFailure(TranslationService, e);
            }
        } 
        
        
        [HttpGet]
        public async Task<IActionResult> Download(int finalValueId)
        {
            try
            {
               var model= await FinalValuesService.DownloadFinalValue(finalValueId);
                // The service returns text, which is sent as UTF-8 bytes named after the id; for
                // example, id 42 downloads as 42.csv. The octet-stream type makes it a download.
                return File(Encoding.UTF8.GetBytes(model), "application/octet-stream", finalValueId+ ".csv");
            }
            catch (Exception e)
            {
                var renderedHtml = await DeviceStoredFiles();
                return renderedHtml.WithFailure(TranslationService, e);
            }
            
          
        }

        private async Task<FinalValuesViewModel> GetFinalValuesViewModel()
        {
            var model = await FinalValuesService.GetFinalValues();
            return new FinalValuesViewModel(model, TranslationService);
        }
    }
    
    
   
}

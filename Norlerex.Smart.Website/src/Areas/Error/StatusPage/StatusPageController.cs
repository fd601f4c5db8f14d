/*
 * Renders the shared error status page, passing the HTTP status code into its model only for 404
 * and 500; the injected translation service is used only when building the view throws.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using System;

namespace Norlerex.Smart.Website.Areas.Error.StatusPage
{
    using Microsoft.AspNetCore.Mvc;

    public sealed class StatusPageController : ErrorBaseController
    {
        #region Fields

        private readonly ITranslationService TranslationService;
        #endregion

        #region Constructors


        public StatusPageController(ITranslationService translationService)
        {
            this.TranslationService = translationService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only 404 and 500 set StatusCode in the model. Other codes, or none at all, render the
        /// page with StatusCode left null.
        /// </summary>
        public IActionResult Index(int? statusCode = null)
        {
            try
            {
                // A null statusCode makes both comparisons false, so statusCode.Value below is
                // only read when a value is present.
                if (statusCode == StatusCodes.Status404NotFound || statusCode == StatusCodes.Status500InternalServerError)
                {
                    StatusPageViewModel viewModel = new StatusPageViewModel {StatusCode = statusCode.Value};
                    return View("Index", viewModel);
                }

                return View("Index", new StatusPageViewModel());
            }
            catch (Exception ex)
            {
                // The fallback still renders the same page with an empty model, adding a failure
                // alert built from the exception.
                return View("Index", new StatusPageViewModel()).WithFailure(this.TranslationService, ex);
            }
        }

        #endregion
    }
}

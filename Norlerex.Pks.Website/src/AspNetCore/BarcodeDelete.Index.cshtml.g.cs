#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Areas_Settings_Barcode_BarcodeDelete_Views_Index), @"mvc.1.0.view", @"/Areas/Settings/Barcode/BarcodeDelete/Views/Index.cshtml")]

namespace AspNetCore
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Norlerex.Core.Internationalisation.Language;
    using Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeDelete.Models;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("SHA1", "9039d3c07fb75b7019490f9748315025dcf70ff2", "/Areas/Settings/Barcode/BarcodeDelete/Views/Index.cshtml")]
    public class Areas_Settings_Barcode_BarcodeDelete_Views_Index : RazorPage<DeleteBarcodeViewModel>
    {
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
    ViewData["Title"] = string.Format(CultureInfo.CurrentCulture, TranslationService.Translate("DeleteBarcodeHeader"), Model.BarcodeId);
    ViewData["Breadcrumb"] = string.Format(CultureInfo.CurrentCulture, TranslationService.Translate("DeleteBarcodeHeader"), Model.BarcodeId);

    Layout = "_Layout";
    ViewData["BreadCrumbButton"] = "<a  href='" + Url.Action("Index", "BarcodeOverview") + "' class='buttonLinkStyle color-darkgrey1 showMailForm'> " + TranslationService.Translate("BackToOverview") + "</a> <span class='spacer'></span>  <a href='#' onclick='submitForm()' class='buttonLinkStyle buttonLinkStyleDanger color-red fa fa-save'> " + TranslationService.Translate("CommonDelete") + "</a>";
    ViewBag.BreadCrumbManualLink = "HelpBarcode";
    ViewBag.BreadCrumbManualBreadCrumb = "HelpBarcodeBreadCrumb";

            WriteLiteral("\r\n<div class=\"row\">\r\n    <div class=\"col-12\">\r\n        <div class=\"cardHome fade-in col-md-6 offset-md-3 mt-3\">\r\n");
            await Html.RenderPartialAsync("_Delete", Model);
            WriteLiteral("        </div>\r\n    </div>\r\n</div>");
        }
        #pragma warning restore 1998

        [RazorInject]
        public ITranslationService TranslationService { get; private set; }

        [RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [RazorInject]
        public IUrlHelper Url { get; private set; }

        [RazorInject]
        public IViewComponentHelper Component { get; private set; }

        [RazorInject]
        public IJsonHelper Json { get; private set; }

        [RazorInject]
        public IHtmlHelper<DeleteBarcodeViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591

#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Areas_Settings_Barcode_BarcodeCreateOrEdit_Views_Index), @"mvc.1.0.view", @"/Areas/Settings/Barcode/BarcodeCreateOrEdit/Views/Index.cshtml")]

namespace AspNetCore
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Norlerex.Core.Internationalisation.Language;
    using Norlerex.Pks.Services.Infrastructure.Configuration;
    using Norlerex.Pks.Website.Areas.Settings.Barcode.BarcodeCreateOrEdit;
    using Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("SHA1", "83a70d05e94850615f6f32d5ab8d0bbeec639d17", "/Areas/Settings/Barcode/BarcodeCreateOrEdit/Views/Index.cshtml")]
    public class Areas_Settings_Barcode_BarcodeCreateOrEdit_Views_Index : RazorPage<BarcodeCreateOrEditViewModel>
    {
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
    if (Model.IsEdit)
    {
        ViewData["Title"] = TranslationService.Translate("BarcodeCreateOrEditHeader");
        ViewData["Breadcrumb"] = TranslationService.Translate("BarcodeCreateOrEditHeader");
    }
    else
    {
        ViewData["Title"] = TranslationService.Translate("BarcodeCreateOrEditHeaderCreate");
        ViewData["Breadcrumb"] = TranslationService.Translate("BarcodeCreateOrEditHeaderCreate");
    }

    Layout = "_Layout";
    ViewData["BreadCrumbButton"] = "<a href='" + Url.Action("Index", "BarcodeOverview") + "' class='buttonLinkStyle'> " + TranslationService.Translate("NavigationBackToList") + "</a> <span class='spacer'></span> <a href='#' onclick='saveSequence()' class='buttonLinkStyle buttonLinkStyleSuccess fa fa-save'> " + TranslationService.Translate("CommonSave") + "</a>";
    ViewBag.BreadCrumbManualLink = "HelpBarcodeCreateOrEdit";
    ViewBag.BreadCrumbManualBreadCrumb = "HelpBarcodeCreateOrEditBreadCrumb";

            WriteLiteral(@"
    <div id=""root""></div>


<script>
    var selectableSequences = ");
            Write(Html.ToJavaScript(Model.SelectableSequences));
            WriteLiteral(";\r\n    var barcodeId = ");
            Write(Html.ToJavaScript(Model.BarcodeId));
            WriteLiteral(";\r\n    var priority = ");
            Write(Html.ToJavaScript(Model.Priority));
            WriteLiteral(";\r\n    var description = ");
            Write(Html.ToJavaScript(Model.Description));
            WriteLiteral(";\r\n    var shouldUseSequenceId = ");
            Write(Html.ToJavaScript(Model.ShouldUseSequenceId));
            WriteLiteral(";\r\n    var recipes = ");
            Write(Html.ToJavaScript(Model.Recipes));
            WriteLiteral(";\r\n    var barcodeExample = ");
            Write(Html.ToJavaScript(Model.BarcodeExample));
            WriteLiteral(";\r\n    var operatingMode = ");
            Write(Html.ToJavaScript(Model.OperatingMode));
            WriteLiteral(@";
   
    
    var translations = {
        successfullyUpdatedData: """);
            Write(Html.Raw(TranslationService.Translate("SuccessfullyUpdatedBarcodeData")));
            WriteLiteral("\",\r\n        description: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorDescription")));
            WriteLiteral("\",\r\n        priority: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorPriority")));
            WriteLiteral("\",\r\n        sequenceToUse: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorSequenceToUse")));
            WriteLiteral("\",\r\n        barcodeExample: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorBarcodeExample")));
            WriteLiteral("\",\r\n        barcodeReference: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorBarcodeReference")));
            WriteLiteral("\",\r\n        barcodeHelpTextEdit: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorBarcodeHelpTextEdit")));
            WriteLiteral("\",\r\n        barcodeHelpTextCreate: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorBarcodeHelpTextCreate")));
            WriteLiteral("\",\r\n        emptyRulesText: \"");
            Write(Html.Raw(TranslationService.Translate("BarcodeEditorEmptyRulesText")));
            WriteLiteral("\",\r\n        isSavingText: \"");
            Write(Html.Raw(TranslationService.Translate("IsSavingText")));
            WriteLiteral("\",\r\n        sequenceControllerInfo: \"");
            Write(Html.Raw(TranslationService.Translate("SequenceControllerInfo")));
            WriteLiteral("\",\r\n\r\n    };\r\n\r\n    var saveCurrentBarcode = \"");
            Write(Html.Raw(Url.Action("SaveBarcode", "BarcodeCreateOrEdit")));
            WriteLiteral("\";\r\n    \r\n    System.import(\'");
            Write(Url.Content("~/scripts/" + Configuration.ReactJavascriptVersion + "/Settings/Barcode/BarcodeCreateOrEdit/Scripts/Index.js"));
            WriteLiteral("\').then(function (module) {\r\n        module.init(\"root\", saveCurrentBarcode, selectableSequences, barcodeId, priority, description, shouldUseSequenceId, recipes, barcodeExample, operatingMode, translations);\r\n    });\r\n\r\n    function saveSequence() {\r\n        $(\"#sequenceBarcode\").click();\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998

        [RazorInject]
        public IConfigurationService Configuration { get; private set; }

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
        public IHtmlHelper<BarcodeCreateOrEditViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591

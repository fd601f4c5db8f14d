/*
 * Builds a workbook file name from the user's FileSaveTemplate by substituting the component
 * tokens, replacing characters that are invalid in file names, and inserting the "_0" suffix that
 * DocumentationService increments when a file already exists.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using System;

namespace Norlerex.OperatorGuidance.Services.Logic.Documentation
{
    public class FileMappingCustom
    {
        private readonly IUserConfiguration UserConfiguration;
        private readonly IDateTimeProvider DateTime;

        public FileMappingCustom(IUserConfiguration userConfiguration, IDateTimeProvider dateTime)
        {


            DateTime = dateTime;
            UserConfiguration = userConfiguration;


        }

        public string FileName(BuildableComponent component, string componentIndividualNumber)
        {
            var fileNameUnparsed = UserConfiguration.FileSaveTemplate;

            string fileName = ReplaceTokens(component, componentIndividualNumber, fileNameUnparsed);


            // Slashes survive this step, so a template can place files in subfolders of the save
            // folder.
            fileName = fileName.ReplaceInvalidFileNameChars();

            // The check is case-sensitive. "@componentcode@_report" with code "A1" gives
            // "A1_report_0.xlsx", and "@componentname@.xlsx" with name "Pump" gives "Pump_0.xlsx".
            // Every ".xlsx" in the name is replaced, not only the last one.
            if (!fileName.EndsWith(".xlsx", StringComparison.InvariantCulture))
            {
                fileName += "_0.xlsx";
            }
            else
            {
                fileName = fileName.Replace(".xlsx", "_0.xlsx");
            }

            return fileName;
        }

        private string ReplaceTokens(BuildableComponent component, string componentSerialNumber, string fileName)
        {
            var now = DateTime.CurrentDateTime;

            fileName = CustomFileMappingHelper.ReplaceComponentSerialNumber(fileName, componentSerialNumber);

            fileName = CustomFileMappingHelper.ReplaceComponentName(fileName, component);

            fileName = CustomFileMappingHelper.ReplaceComponentCode(fileName, component);




            return fileName;
        }
    }
}

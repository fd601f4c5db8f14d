/*
 * Records operator events for a component and writes the events of the current attempt to an Excel
 * workbook after every append. The first save of an attempt picks a file path from the user
 * template or the default name, adding a numeric suffix so an existing workbook is not
 * overwritten. Later saves in the same attempt rewrite that same path. Before each write, position
 * numbers and the presentation file name are stamped onto the whole history. Failures are logged
 * through IErrorLogging and not thrown.
 */
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Logic.Documentation
{
    public class DocumentationService
    {
        /// <summary>
        /// Order matters: AppendPositionNumber numbers entries in list order, and entries preloaded
        /// by FillCommandHistory come before appended events.
        /// </summary>
        private List<CommandBase> CommandHistory = new List<CommandBase>();
        private readonly ITranslationService TranslationService;
        private readonly IErrorLogging ErrorLogging;
        private readonly IUserConfiguration Configuration;
        private readonly string ComponentIndividualNumber;
        /// <summary>
        /// Set only on the first save of an attempt and reused afterwards, so every later save
        /// overwrites the same workbook.
        /// </summary>
        private string LastUsedFilePath = string.Empty;
        private readonly FileMappingCustom FileMappingCustom;

        public DocumentationService(
            IDateTimeProvider dateTime, 
            ITranslationService translationService, 
            IErrorLogging errorLogging,
            IUserConfiguration configuration,
            string componentIndividualNumber
            )
        {

            this.TranslationService = translationService;
            this.ErrorLogging = errorLogging;
            Configuration = configuration;
            ComponentIndividualNumber = componentIndividualNumber;
            FileMappingCustom = new FileMappingCustom(configuration,dateTime);


        }

        /// <summary>
        /// Call before AppendAndSave; commands with WasFromPreviousAttempt set do not count toward
        /// choosing a new file and are never written, but they still receive position numbers.
        /// </summary>
        public void FillCommandHistory(List<CommandBase> pastCommands)
        {
            CommandHistory.AddRange(pastCommands);
        }

        /// <summary>
        /// Logs the given event and writes down the complete command history to file.
        /// </summary>
        /// <param name="eventMessage">The event that will be logged.</param>
        /// <param name="component">The info about the component that was connected to the working window.</param>
        /// <param name="currentPageCommand">The page command that provides the active slide.</param>
        public void AppendAndSave(CommandBase eventMessage, BuildableComponent component, PageCommand currentPageCommand)
        {
                // These are stamped before the event enters the history so the written row carries
                // them.
                eventMessage.SerialNumber = ComponentIndividualNumber;
                eventMessage.SlideNumber = currentPageCommand.ActivePage;

                CommandHistory.Add(eventMessage);
            Save(component);
        }

  
        private void Save(BuildableComponent component)
        {
            // The event has already been added to the history, so turning saving on later still
            // writes it.
            if (!component.ShouldSaveProcessData) return;

            try
            {
                TryToCreateFolder(component);

                // A count of at most one means this is the first event of the attempt. For
                // example, three previous-attempt commands plus one new event give a count of 1,
                // so a fresh file path is chosen.
                var currentAttemptCommands = CommandHistory.Where(x => x.WasFromPreviousAttempt == false).ToList();
                if (currentAttemptCommands.Count <= 1)
                {
                    // An empty template uses the default "<number>_0.xlsx"; otherwise the template
                    // is expanded.
                    var filePath = string.IsNullOrEmpty(Configuration.FileSaveTemplate) ? FileName() :
                        FileMappingCustom.FileName(component, ComponentIndividualNumber);
                    var path = Path.Combine(component.SaveProcessDataToFolder, filePath);
                    LastUsedFilePath = CheckIfExcelFileAlreadyExistsAndModifyPathIfNecessaryRecursive(path);
                }

                // Both steps run over the whole history, previous attempts included, and change
                // the same objects held in currentAttemptCommands, so the written rows show the
                // new values.
                AppendPositionNumber();
                AppendPowerPointFileName(component.FileToUse);

                // If no path was ever chosen, LastUsedFilePath is empty and the writer fails; the
                // catch below logs it, as it does every other save error.
                using (var writer = new ExcelWriter(LastUsedFilePath))
                {
                    writer.ShouldOptimizeLayout = true;
                    writer.AddWorkSheet("Results", currentAttemptCommands);
                    writer.Save();
                }
            }
            catch (Exception ex)
            {
                ErrorLogging.Log(ex);
            }
        }

        /// <summary>
        /// Only the file name part of the path is kept. Any exception, such as from a null or
        /// malformed path, is swallowed and leaves FileName unchanged.
        /// </summary>
        private void AppendPowerPointFileName(string componentFileToUse)
        {
            try
           {
                var fileInfo = new FileInfo(componentFileToUse);
                string powerPointFileName = fileInfo.Name;
                foreach (var pastCommand in CommandHistory)
                {
                    pastCommand.FileName = powerPointFileName;
                }

            }
            catch 
            {

            }
        }

        /// <summary>
        /// Positions start at 1 and advance after each command with WasIo set whose SequenceNumber
        /// is not among the semicolon-separated RepairProgrammNumbers. Entries are not trimmed, so
        /// " 5" does not match "5". With "5;7" and I/O commands with sequence numbers 3, 5 and 4,
        /// the positions are 1, 2 and 2. A command without I/O shares its position with the command
        /// that follows it.
        /// </summary>
        private void AppendPositionNumber()
        {

            //Do nothing when not set by user.
            string positionCommandNumbers = Configuration.RepairProgrammNumbers;
            List<string> positionNumbers = new List<string>();
            if (!string.IsNullOrEmpty(positionCommandNumbers))
            {
               positionNumbers = positionCommandNumbers.Split(';').ToList();
            }

            int position = 1;
            foreach (var pastCommand in CommandHistory)
            {
                pastCommand.Position = position;
                if (pastCommand.WasIo && !positionNumbers.Contains(pastCommand.SequenceNumber))
                {
                    position += 1;
                }
            }

        }

        /// <summary>
        /// Increments the number after the last underscore until the path is free. If X_0.xlsx and
        /// X_1.xlsx exist, the result is X_2.xlsx. The extension always becomes .xlsx. A last
        /// segment that is not an integer makes int.Parse throw, and Save's catch logs it.
        /// </summary>
        private static string CheckIfExcelFileAlreadyExistsAndModifyPathIfNecessaryRecursive(string path)
        {
            if (File.Exists(path))
            {
                //Might have something like: .../4790047038581_0764_64743548_44075_12822_0
                string noExtension = Path.ChangeExtension(path, null);
                //Might have something like: 4790047038581_0764_64743548_44075_12822_0
                string[] nameParts = noExtension.Split('_');

                //Might have something like: 0
                string last = nameParts.Last();
                int number = int.Parse(last);
                int next = number + 1;

                //Might have something like: 4790047038581_0764_64743548_44075_12822_1
                string nextPath = string.Join("_", nameParts.Take(nameParts.Count() - 1).ToArray()) + $"_{next}" + ".xlsx";
                return CheckIfExcelFileAlreadyExistsAndModifyPathIfNecessaryRecursive(nextPath);
            }
            return path;
        }


        /// <summary>
        /// Only logs problems and never throws, so Save continues after a failure here.
        /// </summary>
        private void TryToCreateFolder(BuildableComponent component)
        {
            if (String.IsNullOrEmpty(component.SaveProcessDataToFolder))
            {
                var exceptionMessage = TranslationService.Translate("DocumentationFailure");
                ErrorLogging.Log(new Exception(exceptionMessage));
            }
            else
            {
                try
                {

                    if (!Directory.Exists(component.SaveProcessDataToFolder))
                    {
                        Directory.CreateDirectory(component.SaveProcessDataToFolder);
                    }
                }
                catch (Exception)
                {
                    string message = TranslationService.Translate("DocumentationFailureCreate", component.SaveProcessDataToFolder);
                    ErrorLogging.Log(new Exception(message));
                }
            }
        }

        public string FileName()
        {

            return $"{ComponentIndividualNumber}_0.xlsx";
        }
    }
}

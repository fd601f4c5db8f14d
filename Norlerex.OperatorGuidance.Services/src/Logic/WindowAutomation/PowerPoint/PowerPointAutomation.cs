/*
 * Shows a PowerPoint file as a kiosk slide show and moves between its slides, using one PowerPoint
 * instance shared by every object of the class. Start opens the file and runs the show, and Goto
 * jumps to a slide, falling back to Restart when that fails. Close closes the presentation and
 * replaces the shared instance when it no longer responds. Goto, CurrentSlideIndex and
 * CurrentSlideIsNavigationSite all work on the first open presentation of that instance rather
 * than on the CurrentPresentation field. Restart reopens the path that Start stored, so it only
 * works after Start has run.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using RestartApplication;

namespace Norlerex.OperatorGuidance.Services.Logic.WindowAutomation.PowerPoint
{
    public class PowerPointAutomation : IWindowAutomation
    {
        private readonly ITranslationService TranslationService;
        private Microsoft.Office.Interop.PowerPoint.Presentation CurrentPresentation;
        /// <summary>
        /// Static, and Close replaces it when it stops responding, so the new instance reaches
        /// every object.
        /// </summary>
        private static Microsoft.Office.Interop.PowerPoint.ApplicationClass ApplicationClass;
        private Microsoft.Office.Interop.PowerPoint.Presentations Presentations;
        private string LastFilePath;

        /// <summary>
        /// Runs once, before the class is first used, and starts PowerPoint visible but minimized
        /// until a show starts.
        /// </summary>
        static PowerPointAutomation()
        {
            ApplicationClass = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
            ApplicationClass.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            ApplicationClass.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMinimized;
            ApplicationClass.Activate();
        }

        public PowerPointAutomation(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        public void Start(string filePath, int? goToSlideNumber = null)
        {
            if (!File.Exists(filePath))
            {
                string message = TranslationService.Translate("PresentationPathFailure", filePath);
                throw new Exception(message);
            }

            Logger.Append("Start for filePath " + filePath);

            ApplicationClass.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMaximized;

            // Kept so that Restart can reopen the same file later.
            LastFilePath = filePath;
            Presentations = ApplicationClass.Presentations;
            Logger.Append("Start for filePath " + filePath + " 1");
            CurrentPresentation = Presentations.Open(filePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoTrue);

            Logger.Append("Start for filePath " + filePath + " 2");
            CurrentPresentation.SlideShowSettings.ShowType = Microsoft.Office.Interop.PowerPoint.PpSlideShowType.ppShowTypeKiosk;
            CurrentPresentation.SlideShowSettings.Run();
            Logger.Append("Start for filePath " + filePath + " 3");
            CurrentPresentation.SlideShowWindow.Activate();
            Logger.Append("Start for filePath " + filePath + " 4");

            if (goToSlideNumber != null) Goto((int) goToSlideNumber);
            Logger.Append("Start for filePath " + filePath + " DONE"); 
        }

        public void Goto(int slideNumber)
        {
            try
            {
                Logger.Append($"Goto slide {slideNumber}"); 
                // Presentations is a 1-based COM collection, so index 1 is the first open
                // presentation.
                var current = ApplicationClass.Presentations[1];
                Logger.Append($"Goto slide {slideNumber} 1"); 
                current.SlideShowSettings.ShowType = Microsoft.Office.Interop.PowerPoint.PpSlideShowType.ppShowTypeKiosk;
                current.SlideShowSettings.Run();
                Logger.Append($"Goto slide {slideNumber} 2"); 
                current.SlideShowWindow.View.GotoSlide(slideNumber, Microsoft.Office.Core.MsoTriState.msoFalse);
                Logger.Append($"Goto slide {slideNumber} 3"); 
                // Releases only this wrapper; the Presentations field is set to null, and Close
                // tolerates that null when it releases the field.
                Marshal.FinalReleaseComObject(current);
                Presentations = null;
                Logger.Append($"Goto slide {slideNumber} DONE"); 
            }
            catch
            {
                // Any failure above leads to a full close and reopen; an error inside Restart is
                // not caught and reaches the caller.
                Restart(slideNumber);
            }
        }

        public int CurrentSlideIndex
        {
            get
            {
                var current = ApplicationClass.Presentations[1];
                // Needs a running show; without one, reading SlideShowWindow fails.
                return current.SlideShowWindow.View.Slide.SlideIndex;
            }
        }

        public bool CurrentSlideIsNavigationSite
        {
            get
            {
                var current = ApplicationClass.Presentations[1];
                Microsoft.Office.Interop.PowerPoint.Slide slide = current.SlideShowWindow.View.Slide;

                if (slide.HasNotesPage == Microsoft.Office.Core.MsoTriState.msoFalse) return false;

                foreach (Microsoft.Office.Interop.PowerPoint.Shape currentShape in slide.NotesPage.Shapes)
                {
                    if (currentShape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder && currentShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                    {
                        var text = currentShape.TextFrame.TextRange.Text;
                        // Uses the same keywords as ExtractInstructionsFromPowerPoint but does not
                        // require the Guidance: marker, so any notes text that names either
                        // keyword counts.
                        if (text.Contains("WaitForNavigation") || text.Contains("WaitForRepair")) return true;
                    }
                }

                return false;
            }
        }

        private void Restart(int slideNumber)
        {
            Logger.Append($"Restarting for slidenumber {slideNumber}");
            // Close does nothing when no presentation is recorded, and Start throws when no path
            // was stored, because File.Exists(null) returns false.
            Close();
            Logger.Append($"Restarting for slidenumber {slideNumber} - Close Done");
            Start(LastFilePath);
            Logger.Append($"Restarting for slidenumber {slideNumber} - Start Done");
            // Jumps on the reopened presentation directly instead of through Goto, so a second
            // failure cannot start another restart.
            CurrentPresentation.SlideShowWindow.View.GotoSlide(slideNumber, Microsoft.Office.Core.MsoTriState.msoFalse);
            Logger.Append($"Restarting for slidenumber {slideNumber} DONE");
        }

        public void Close()
        {
            if (CurrentPresentation == null) return;

            try
            {
                CurrentPresentation.Close();
                Marshal.FinalReleaseComObject(CurrentPresentation);
            }
            catch (Exception)
            {
                // Fallback when the stored wrapper no longer works: closes the first open
                // presentation instead, and ignores any failure of its own.
                try
                {
                    CurrentPresentation = null;
                    CurrentPresentation = ApplicationClass.Presentations[1];
                    CurrentPresentation.Close();
                    Marshal.FinalReleaseComObject(CurrentPresentation);
                }
                catch (Exception)
                {
                }
            }

            CurrentPresentation = null;

            try
            {
                Marshal.FinalReleaseComObject(Presentations);
                Presentations = null;
            }
            catch (Exception)
            {
            }

            try
            {
                // Setting the window state also checks that the shared instance still answers. If
                // it fails, the old instance goes to ClosePowerpoint.Close and a new, visible,
                // maximized one takes its place.
                ApplicationClass.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMinimized;
            }
            catch
            {
                ClosePowerpoint.Close(ApplicationClass);
                ApplicationClass = null;
                ApplicationClass = new Microsoft.Office.Interop.PowerPoint.ApplicationClass
                {
                    Visible = Microsoft.Office.Core.MsoTriState.msoTrue,
                    WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMaximized
                };
                ApplicationClass.Activate();
            }


            // Forces a collection and waits for finalizers, so released COM wrappers are cleaned
            // up now rather than at some later collection.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public bool DoesSupport(string extension)
        {
            // The extension must include the leading dot; case is ignored, so ".PPTX" matches.
            if (extension.IsTheSameIgnoreCase(".ppt") || extension.IsTheSameIgnoreCase(".pptx"))
            {
                return true;
            }
            else return false;
        }
    }
}

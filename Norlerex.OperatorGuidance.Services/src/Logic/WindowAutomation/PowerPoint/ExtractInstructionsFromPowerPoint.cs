/*
 * Reads a PowerPoint file and builds one page command per slide from instructions in the slide
 * notes. Extract opens the component's file in a new PowerPoint instance, stores the commands that
 * ExtractData returns on the component, then closes the presentation. ExtractData gives each slide
 * default values and overrides them from notes text that contains Guidance:. It also checks page
 * references and program numbers, and after all slides are read it throws one exception that lists
 * every problem. SafeGetDecimal and SafeGetInteger parse note values and fall back to a given
 * value instead of failing.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.WindowAutomation.PowerPoint
{
    public class ExtractInstructionsFromPowerPoint
    {
        private readonly IUserConfiguration UserConfiguration;

        public ExtractInstructionsFromPowerPoint(IUserConfiguration userConfiguration)
        {
            UserConfiguration = userConfiguration;
        }

        public void Extract(BuildableComponent component)
        {
            var powerpointApp = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
            var presentations = powerpointApp.Presentations;
            var currentpresentation = presentations.Open(component.FileToUse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoTrue);
            // If ExtractData throws, this assignment never happens and PageCommands keeps its
            // previous value.
            component.PageCommands = ExtractData(currentpresentation);

            currentpresentation.Close();
            Marshal.FinalReleaseComObject(currentpresentation);
        }

        private ObservableCollection<PageCommand> ExtractData(Microsoft.Office.Interop.PowerPoint.Presentation currentPresentation)
        {
            var returnValue = new ObservableCollection<PageCommand>();
            var exceptions = new StringBuilder();

            foreach (Microsoft.Office.Interop.PowerPoint.Slide oSlide in currentPresentation.Slides)
            {
                // By default, success goes to the next slide and failure repeats this one; in a
                // 5-slide deck, slide 5 gets success page 6, which the next line turns into null.
                var pageCommand = new PageCommand {ActivePageProgramNumber = 1, ActivePage = oSlide.SlideNumber, NextPageOnIo = oSlide.SlideNumber + 1, NextPageOnNio = oSlide.SlideNumber};
                if (pageCommand.NextPageOnIo > currentPresentation.Slides.Count) pageCommand.NextPageOnIo = null;

                if (oSlide.HasNotesPage != Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    Microsoft.Office.Interop.PowerPoint.SlideRange oNotesPage = oSlide.NotesPage;

                    foreach (Microsoft.Office.Interop.PowerPoint.Shape oShape in oNotesPage.Shapes)
                    {
                        if (oShape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder && oShape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            Microsoft.Office.Interop.PowerPoint.TextFrame oTextFrame = oShape.TextFrame;
                            // Set for every placeholder that has a text frame, even when its text
                            // has no Guidance: marker.
                            pageCommand.ExtractedByGuidance = true;
                            try
                            {
                                Microsoft.Office.Interop.PowerPoint.TextRange textRange = oTextFrame.TextRange;
                                var innerText = textRange.Text;

                                if (!string.IsNullOrEmpty(innerText) && innerText.Contains("Guidance:"))
                                {
                                    // Removing the marker and splitting on semicolons, with empty
                                    // parts dropped, turns "Guidance:5;7;2" into the parts 5, 7
                                    // and 2.
                                    var split = innerText.Replace("Guidance:", "").Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                                    // Checked first, so any text that contains Sleep anywhere is
                                    // treated as a sleep command, even if it also names another
                                    // keyword.
                                    if (innerText.Contains("Sleep"))
                                    {
                                        // Every letter s is removed, so "Guidance:Sleep 2,5s"
                                        // leaves "2,5", which SafeGetDecimal reads as 2.5; text
                                        // that still does not parse gives 1.
                                        var valueToSet = innerText.Replace("Guidance:Sleep", string.Empty).Replace("Guidance: Sleep", string.Empty).Replace("s", "").Trim();
                                        pageCommand.SleepTime = SafeGetDecimal(valueToSet, 1);
                                    }
                                    else if (innerText.Contains("WaitForNavigation"))
                                    {
                                        pageCommand.WaitForNavigation = true;
                                    }
                                    else if (innerText.Contains("EndPresentation"))
                                    {
                                        pageCommand.EndPresentation = true;
                                    }
                                    else if (innerText.Contains("WaitForRepair"))
                                    {
                                        pageCommand.WaitForRepair = true;
                                        // For "Guidance:WaitForRepair:3" the first part becomes
                                        // "3" and the program becomes 3; both next pages point to
                                        // this slide, so the show stays here.
                                        split[0] = split[0].Replace("WaitForRepair:", "");
                                        pageCommand.ActivePageProgramNumber = SafeGetInteger(split[0], pageCommand.ActivePageProgramNumber);
                                        pageCommand.NextPageOnIo = oSlide.SlideNumber;
                                        pageCommand.NextPageOnNio = oSlide.SlideNumber;
                                        // A second part that begins with a carriage return counts
                                        // as no address, and the configured address is used
                                        // instead.
                                        if(split.Length > 1 && !split[1].StartsWith("\r")) pageCommand.IpAdressToUse = split[1];                                                  else pageCommand.IpAdressToUse = UserConfiguration.IpAdress;  
                                    }
                                    else
                                    {
                                        // A part that does not parse keeps the earlier value;
                                        // int.TryParse accepts surrounding whitespace, so " 5" or
                                        // "2\r" still parse.
                                        pageCommand.ActivePageProgramNumber = SafeGetInteger(split[0], pageCommand.ActivePageProgramNumber);

                                        if (split.Length > 1) pageCommand.NextPageOnIo = SafeGetInteger(split[1], pageCommand.NextPageOnIo);
                                        if (split.Length > 2) pageCommand.NextPageOnNio = SafeGetInteger(split[2], pageCommand.NextPageOnNio);
                                        if (split.Length > 3 && !split[3].StartsWith("\r")) pageCommand.IpAdressToUse = split[3];
                                        else pageCommand.IpAdressToUse = UserConfiguration.IpAdress;
                                    }
                                }

                                Marshal.ReleaseComObject(textRange);
                            }
                            catch (Exception)
                            {
                                // A failure on one shape moves on to the next shape; values
                                // already set on the page command stay.
                                continue;
                            }
                        }
                    }
                }

                // Only notes can make these too large, because the default success page was
                // cleared above; a null page compares as false and passes.
                if (pageCommand.NextPageOnIo > currentPresentation.Slides.Count)
                {
                    exceptions.AppendLine(string.Format("On Page {0}: the slide with number {1} on IO does not exist", pageCommand.ActivePage, pageCommand.NextPageOnIo));
                }

                if (pageCommand.NextPageOnNio > currentPresentation.Slides.Count)
                {
                    exceptions.AppendLine(string.Format("On Page {0}: the slide with number {1} on NIO does not exist", pageCommand.ActivePage, pageCommand.NextPageOnNio));
                }

                // Errors are collected instead of thrown at once, so one run reports every bad
                // slide.
                if (UserConfiguration.ConnectionTypeToUse == ConnectionType.NetworkComcenterEd && pageCommand.ActivePageProgramNumber > 16)
                {
                    exceptions.AppendLine(string.Format("On Page {0}: the programm number {1} is larger then 16 (maximum for Comcenter ED)", pageCommand.ActivePage, pageCommand.ActivePageProgramNumber));
                }

                // Slides without instructions, Sleep commands and texts without an address part
                // all get the configured address.
                if (string.IsNullOrEmpty(pageCommand.IpAdressToUse)) pageCommand.IpAdressToUse = UserConfiguration.IpAdress;
                returnValue.Add(pageCommand);
            }

            // When any check failed, no commands are returned; the message has one line per
            // problem.
            if(exceptions.Length>0) throw new Exception(exceptions.ToString());

            return returnValue;
        }

        private static decimal? SafeGetDecimal(string value, int? otherWise)
        {
            try
            {
                // Commas become dots, so "2,5" reads as 2.5. Any failure returns otherWise,
                // including a null value or "1,000.5", which becomes "1.000.5".
                return decimal.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch
            {
                return otherWise;
            }
        }

        private static int? SafeGetInteger(string value, int? otherWise)
        {
            // Unlike SafeGetDecimal, this parses with the current culture.
            if (int.TryParse(value, out var number))
            {
                return number;
            }

            return otherWise;
        }
    }
}

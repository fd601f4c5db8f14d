/*
 * Starts the screw-curve viewer. A second launch exits at once. Otherwise the command-line
 * arguments are parsed and copied into the dialog's data file path and the static
 * ScrewingGraph.Params fields, and only then is the dialog run.
 */
using System;
using System.Windows.Forms;

namespace Norlerex.Schraubkurve
{
    static class Program
    {
        private static readonly SingleInstance SingleInstance = new SingleInstance(new Guid("{6F4EFFD8-2BC8-465F-A0E4-8F33316F41E9}"));
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!SingleInstance.IsFirstInstance)
            {
                //already running
                return;
            }
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var dlg = new ScrewingGraphDlg();
            ProgramArguments arguments = ProgramArguments.Create(args);
            // Null means parsing failed or Help was given, and usage has already been written to
            // the console, so the dialog, though created, is never shown.
            if (arguments == null)
            {
                return;
            }

            dlg.DataFilePath = arguments.File;
            ScrewingGraph.Params.language= arguments.Language;
            ScrewingGraph.Params.ShowFileLoadBtn = arguments.ShowFileBtn;
            ScrewingGraph.Params.DefaultPath = arguments.FileBtnPath;

            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767, which
            // ends the program before the dialog runs.
            ScrewingGraph.Params.X = Convert.ToInt16(arguments.X);
            ScrewingGraph.Params.Y = Convert.ToInt16(arguments.Y);
            ScrewingGraph.Params.Width = Convert.ToInt16(arguments.Width);
            ScrewingGraph.Params.Height = Convert.ToInt16(arguments.Height);
            Application.Run(dlg);
        }
    }
}

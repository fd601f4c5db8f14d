using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Norlerex.DCON.Server.Gui
{
    /// <summary>Help: lists the files of the Help folder; a double-click opens one.</summary>
    internal sealed class HelpfilebrowserForm : Form
    {
        private readonly ListBox Files = new ListBox { Dock = DockStyle.Fill };

        public HelpfilebrowserForm()
        {
            Text = "Help";
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(420, 260);
            Controls.Add(Files);
            Files.DoubleClick += (s, e) => OpenSelected();
            Load += (s, e) => FillList();
        }

        /// <summary>The help files, those of the short note HELPFILE_NUMMER first.</summary>
        internal void FillList()
        {
            Files.Items.Clear();
            if (!Directory.Exists(Program.HelpFilePath))
            {
                Files.Items.Add("No help files found in " + Program.HelpFilePath);
                return;
            }

            foreach (var file in Directory.GetFiles(Program.HelpFilePath)
                         .OrderBy(f => Path.GetFileName(f).StartsWith(Program.HELPFILE_NUMMER, StringComparison.Ordinal) ? 0 : 1)
                         .ThenBy(f => f))
            {
                Files.Items.Add(Path.GetFileName(file));
            }
        }

        private void OpenSelected()
        {
            var file = Path.Combine(Program.HelpFilePath, Files.SelectedItem as string ?? string.Empty);
            if (!File.Exists(file)) return;
            try
            {
                Process.Start(file);
            }
            catch (Exception ex)
            {
                Logger.LogError("[Help] " + file + ": " + ex.Message);
            }
        }
    }
}

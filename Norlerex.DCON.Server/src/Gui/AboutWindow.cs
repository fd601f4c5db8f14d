using System;
using System.Drawing;
using System.Windows.Forms;
using Norlerex.DCON.Server.Properties;

namespace Norlerex.DCON.Server.Gui
{
    /// <summary>Informations: product, version and the executable's date.</summary>
    internal sealed class AboutWindow : Form
    {
        public AboutWindow()
        {
            Text = "Informations";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(360, 150);
            var label = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = $"{AssemblyInfo.AssemblyProduct}{Environment.NewLine}" +
                       $"Version {ResourcesXP.DCON_Version} ({AssemblyInfo.AssemblyVersion}){Environment.NewLine}" +
                       $"Date of Executable: {AssemblyInfo.ExecutableDate}{Environment.NewLine}" +
                       $"ADS port: {ServerForm.ADSServerPort}",
            };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

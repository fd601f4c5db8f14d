using System;
using System.Windows.Forms;

namespace Norlerex.DrariNo.Integration.Infrastructure.Services
{
    public class DefaultFolderBrowserService : IFolderBrowserService
    {
        public Environment.SpecialFolder RootFolder { get; set; } = Environment.SpecialFolder.Desktop;

        public string SelectedPath { get; set; }

        public bool ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { RootFolder = RootFolder, SelectedPath = SelectedPath ?? string.Empty })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}

/*
 * Flattens a service backup file into display fields for the view.
 */
using Norlerex.Smart.Services.Hardware.Service.Backup.Model;

namespace Norlerex.Smart.Website.Areas.Service.Backup
{
    public class BackupFileViewModel
    {
        public string DateTime { get; set; }
        public string Name { get; set; }
        public Uri Url { get; set;}

        public static BackupFileViewModel ToViewModel(BackupFile backupFile)
        {
            BackupFileViewModel viewModel = new BackupFileViewModel();
            // The date text is formatted with the current culture at conversion time, so it varies
            // with the request's culture.
            viewModel.DateTime = backupFile.DateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
            viewModel.Url = backupFile.Url;
            viewModel.Name = backupFile.Name;
            return viewModel;
        }
    }
}

/*
 * Reuses the open-file service with multi-select turned on and exposes every chosen path.
 */
#pragma warning disable CS1591

namespace Norlerex.Wpf.Standard.Services.File.Open;

public class OpenMultipleFileDialogService : OpenFileDialogService, IOpenMultipleFileDialogService
{
    public OpenMultipleFileDialogService()
    {
        OpenFileDialog.Multiselect = true;
    }

    public string[] SelectedFileNames => OpenFileDialog.FileNames;
}

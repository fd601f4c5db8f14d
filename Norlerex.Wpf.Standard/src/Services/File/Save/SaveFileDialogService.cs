/*
 * Wraps one SaveFileDialog behind a service interface. Settings and the last chosen name persist
 * across calls, and ShowDialog returns true when the user confirms a file name.
 */
using Microsoft.Win32;

namespace Norlerex.Wpf.Standard.Services.File.Save;

public class SaveFileDialogService : ISaveFileDialogService
{
    private SaveFileDialog SaveFileDialog { get; } = new();

    public string Filter
    {
        get => SaveFileDialog.Filter;
        set => SaveFileDialog.Filter = value;
    }

    public bool? ShowDialog()
    {
        return SaveFileDialog.ShowDialog();
    }


    public string SelectedFileName
    {
        get => SaveFileDialog.FileName;
        set => SaveFileDialog.FileName = value;
    }

    public string InitialDirectory
    {
        get => SaveFileDialog.InitialDirectory;
        set => SaveFileDialog.InitialDirectory = value;
    }
}

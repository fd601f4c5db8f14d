/*
 * Wraps a single OpenFileDialog behind a service interface. Filter, file name and initial
 * directory are kept between calls to ShowDialog, and ShowDialog returns true when the user
 * confirms a file.
 */
using Microsoft.Win32;

#pragma warning disable CS1591

namespace Norlerex.Wpf.Standard.Services.File.Open;

public class OpenFileDialogService : IOpenFileDialogService
{
    /// <summary>
    /// Protected so subclasses can configure the same dialog instance, as the multi-select service
    /// does.
    /// </summary>
    protected OpenFileDialog OpenFileDialog { get; } = new();

    public string Filter
    {
        get => OpenFileDialog.Filter;
        set => OpenFileDialog.Filter = value;
    }

    public bool? ShowDialog()
    {
        return OpenFileDialog.ShowDialog();
    }


    public string SelectedFileName
    {
        get => OpenFileDialog.FileName;
        set => OpenFileDialog.FileName = value;
    }

    public string InitialDirectory
    {
        get => OpenFileDialog.InitialDirectory;
        set => OpenFileDialog.InitialDirectory = value;
    }
}

namespace Norlerex.Wpf.Standard.Services.File.Open;

public interface IOpenFileDialogService
{
    string Filter { get; set; }
    string SelectedFileName { get; set; }
    string InitialDirectory { get; set; }
    bool? ShowDialog();
}

public interface IOpenMultipleFileDialogService : IOpenFileDialogService
{
    string[] SelectedFileNames { get; }
}

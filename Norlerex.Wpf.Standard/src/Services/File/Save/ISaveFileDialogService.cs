namespace Norlerex.Wpf.Standard.Services.File.Save;

public interface ISaveFileDialogService
{
    string Filter { get; set; }
    string SelectedFileName { get; set; }
    string InitialDirectory { get; set; }
    bool? ShowDialog();
}

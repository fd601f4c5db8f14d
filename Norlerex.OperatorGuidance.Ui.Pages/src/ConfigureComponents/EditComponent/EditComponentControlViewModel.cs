using System.Windows.Input;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.Wpf.Standard.Base.ViewModel;
using Norlerex.Wpf.Standard.Services.File.Open;

namespace Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents.EditComponent
{
    /// <summary>
    /// Edits one component; its presentation and image are picked with the file dialog.
    /// </summary>
    public class EditComponentControlViewModel : ViewModelBase
    {
        private readonly IOpenFileDialogService OpenFileDialogService;
        private BuildableComponent _Component;
        private bool _IsEditorVisible;

        public EditComponentControlViewModel(IOpenFileDialogService openFileDialogService)
        {
            OpenFileDialogService = openFileDialogService;
            SelectFileToUseCommand = new RelayCommand(_ => Component.FileToUse = SelectFile("PowerPoint|*.ppt;*.pptx", Component.FileToUse));
            SelectImageFileCommand = new RelayCommand(_ => Component.ImageFile = SelectFile("Image|*.png;*.jpg;*.bmp", Component.ImageFile));
        }

        public PageCommandTypes[] PageCommandTypes { get; } = { Services.Data.Model.PageCommandTypes.Manually, Services.Data.Model.PageCommandTypes.ByPresentation };

        public BuildableComponent Component
        {
            get => _Component;
            set
            {
                _Component = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsEditorVisible
        {
            get => _IsEditorVisible;
            set
            {
                _IsEditorVisible = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand SelectFileToUseCommand { get; }
        public ICommand SelectImageFileCommand { get; }

        private string SelectFile(string filter, string current)
        {
            OpenFileDialogService.Filter = filter;
            return OpenFileDialogService.ShowDialog() == true ? OpenFileDialogService.SelectedFileName : current;
        }
    }
}

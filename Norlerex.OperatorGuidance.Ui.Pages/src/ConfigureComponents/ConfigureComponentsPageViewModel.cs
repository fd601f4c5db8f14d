using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents.EditComponent;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.ConfigureComponents
{
    /// <summary>
    /// The list of buildable components: add, edit and remove them, then save them to the
    /// database file.
    /// </summary>
    public class ConfigureComponentsPageViewModel : ViewModelBase
    {
        private readonly DataSets DataSets;
        private readonly DataSetsLoader DataSetsLoader;
        private BuildableComponent _SelectedComponent;

        public ConfigureComponentsPageViewModel(DataSets dataSets, DataSetsLoader dataSetsLoader, EditComponentControlViewModel editComponentControlViewModel)
        {
            DataSets = dataSets;
            DataSetsLoader = dataSetsLoader;
            EditComponentControlViewModel = editComponentControlViewModel;
            AddCommand = new RelayCommand(Add);
            EditCommand = new RelayCommand(_ => Edit(SelectedComponent), _ => SelectedComponent != null);
            DeleteCommand = new RelayCommand(Delete, _ => SelectedComponent != null);
            SaveCommand = new RelayCommand(Save);
        }

        public EditComponentControlViewModel EditComponentControlViewModel { get; }

        public ObservableCollection<BuildableComponent> Components => DataSets.AllComponents;

        public BuildableComponent SelectedComponent
        {
            get => _SelectedComponent;
            set
            {
                _SelectedComponent = value;
                NotifyPropertyChanged();
            }
        }

        public Action CloseAction { get; set; }

        public ICommand AddCommand { get; }
        public ICommand EditCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand SaveCommand { get; }

        public void Add(object value)
        {
            var component = new BuildableComponent { Name = string.Empty, ComponentCode = string.Empty };
            Components.Add(component);
            SelectedComponent = component;
            Edit(component);
        }

        private void Edit(BuildableComponent component)
        {
            EditComponentControlViewModel.Component = component;
            EditComponentControlViewModel.IsEditorVisible = true;
        }

        public void Delete(object value)
        {
            if (EditComponentControlViewModel.Component == SelectedComponent) EditComponentControlViewModel.IsEditorVisible = false;
            Components.Remove(SelectedComponent);
            SelectedComponent = null;
        }

        /// <summary>
        /// Components whose code cannot be part of a file name are not saved.
        /// </summary>
        public void Save(object value)
        {
            foreach (var component in Components)
            {
                if (!component.IsValid())
                {
                    SelectedComponent = component;
                    Edit(component);
                    return;
                }
            }

            DataSetsLoader.Save();
            CloseAction?.Invoke();
        }
    }
}

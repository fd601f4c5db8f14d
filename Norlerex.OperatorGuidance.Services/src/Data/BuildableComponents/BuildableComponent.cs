/*
 * Describes a buildable component: its name, code, image, a file to use, its page commands, and
 * whether process data is saved and to which folder. The constructor gives each new instance a
 * fresh Guid, which names the local copy built by LocalFileToUse and appears in ToString. Setters
 * raise change notifications through ViewModelBase, including for the derived
 * IsPageCommandTypeManual and HasValidImageFile, so bound views refresh them when their source
 * changes. IsValid checks only ComponentCode, against characters not allowed in file names.
 */
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Data.BuildableComponents
{
    public class BuildableComponent : ViewModelBase
    {
        private string _Name;
        private string _ImageFile;
        private string _ComponentCode;
        private string _FileToUse;
        private bool _ShouldSaveProcessData;
        private string _SaveProcessDataToFolder;
        private PageCommandTypes _PageCommandType;

        public BuildableComponent()
        {
                PageCommands = new ObservableCollection<PageCommand>();

            // A new Guid is created per instance; the public setter lets a caller replace it, and
            // both LocalFileToUse and ToString read it.
            BuildableComponentsId = System.Guid.NewGuid();
        }

          public System.Guid BuildableComponentsId { get; set; }

        [Required]
        public PageCommandTypes PageCommandType
        {
            get => _PageCommandType;
            set
            {
                _PageCommandType = value;
                NotifyPropertyChanged(nameof(PageCommandType));
                // IsPageCommandTypeManual is computed from PageCommandType, so its notification
                // must be raised here, or bindings to it would keep the old value.
                NotifyPropertyChanged(nameof(IsPageCommandTypeManual));
            }
        }

        public bool IsPageCommandTypeManual => PageCommandType == PageCommandTypes.Manually;

        [Required]
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        [Required]
        public string ComponentCode
        {
            get => _ComponentCode;
            set
            {
                _ComponentCode = value;
                NotifyPropertyChanged(nameof(ComponentCode));
            }
        }

        [Required]
        public string ImageFile
        {
            get => _ImageFile;
            set
            {
                _ImageFile = value;
                NotifyPropertyChanged(nameof(ImageFile));
                // HasValidImageFile is derived from ImageFile and has no setter of its own, so it
                // is notified here.
                NotifyPropertyChanged(nameof(HasValidImageFile));
            }
        }

        [Required]
        public string FileToUse
        {
            get => _FileToUse;
            set
            {
                _FileToUse = value;
                NotifyPropertyChanged(nameof(FileToUse));
            }
        }

        public string LocalFileToUse(string applicationName)
        {
            // The file name is the Id in "N" format (32 hex digits with no hyphens) plus the
            // extension of FileToUse. For example, FileToUse "Guide.pdf" gives "<local folder>\<32
            // hex digits>.pdf". A null FileToUse, or one with no extension, leaves just the
            // digits.
            return Path.Combine(NorlerexFolders.LocalApplicationData(applicationName).Folder, $"{BuildableComponentsId.ToString("N", CultureInfo.InvariantCulture)}{Path.GetExtension(FileToUse)}");
        }

        /// <summary>
        /// Gets or sets a value indicating whether [should save process data].
        /// </summary>
        public bool ShouldSaveProcessData
        {
            get => _ShouldSaveProcessData;
            set
            {
                _ShouldSaveProcessData = value;
                NotifyPropertyChanged(nameof(ShouldSaveProcessData));
            }
        }

        /// <summary>
        /// Gets or sets the name of the save process records to folder
        /// </summary>
        /// <value>
        /// The name of the save process records to folder
        /// </value>
        public string SaveProcessDataToFolder
        {
            get => _SaveProcessDataToFolder;
            set
            {
                _SaveProcessDataToFolder = value;
                NotifyPropertyChanged(nameof(SaveProcessDataToFolder));
            }
        }

        /// <summary>
        /// File.Exists checks the file system on each read, so the value can change with no
        /// notification if the file is created or deleted.
        /// </summary>
        public bool HasValidImageFile => !string.IsNullOrWhiteSpace(ImageFile) && File.Exists(ImageFile);

        public ObservableCollection<PageCommand> PageCommands { get; set; }

        public override string ToString()
        {
            return $"{BuildableComponentsId} {Name}";
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid()
        {
            // Returns false if ComponentCode contains any character from
            // Path.GetInvalidFileNameChars, such as '/'. A null ComponentCode throws a
            // NullReferenceException rather than returning false.
            return !Path.GetInvalidFileNameChars().Any(c => ComponentCode.Contains(c));
        }
    }
}

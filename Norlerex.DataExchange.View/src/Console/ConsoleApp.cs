/*
 * Runs one console conversion from command-line arguments. ConvertWithParams parses the arguments
 * into a private InputModel and expands the input path into entries in the shared
 * GlobalInputParameters.FilesToConvert. It then fills in the remaining conversion settings, checks
 * the licence and the requested output format, and hands off to IConvertAllFiles. Validity is
 * tracked in the IsValid flag, which each step may only clear, so any earlier failure stops the
 * conversion. Disposing releases the cancellation source created by the run.
 */
namespace Norlerex.DataExchange.View.Console
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Core.Base.Utilitites.Extensions;
    using Infrastructure.FileSystemInteraction;
    using Infrastructure.Language;
    using Infrastructure.Model;
    using Logic;
    using Views.LicenceActivation;

    #endregion //Using Directives

    public class ConsoleApp : IDisposable
    {
        #region "Fields"

        /// <summary>
        /// Injected collaborators are not disposed here; only the CancellationTokenSource created
        /// in Run is owned by this class.
        /// </summary>
        private readonly IActivationHelper ActivationHelper;

        private readonly IFileSystem FileSystem;
        private readonly OutputFormatsLanguage OutputFormatsLanguage;
        private readonly InputModel InputModel = new InputModel();

        /// <summary>
        /// Null until Run is called, which is why Dispose uses a null-conditional call.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource;

        private bool Disposed;
        #endregion //Fields

        #region "Constructors"

        public ConsoleApp(GlobalInputParameters globalInputParameters, IConvertAllFiles convertAllFiles, IActivationHelper activationHelper, IFileSystem fileSystem)
        {

            this.GlobalInputParameters = globalInputParameters;
            this.ConvertAllFiles = convertAllFiles;
            this.ActivationHelper = activationHelper;
            this.FileSystem = fileSystem;
            this.OutputFormatsLanguage = new OutputFormatsLanguage();

        }

        #endregion //Constructors

        #region public methodss


        public IConvertAllFiles ConvertAllFiles { get; }
         public GlobalInputParameters GlobalInputParameters { get; }
        public bool IsValid { get; set; }

        #endregion public methodss


        #region private methodss


        /// <summary>
        /// Appends to FilesToConvert rather than replacing it, so entries already in the shared
        /// list stay. A directory input contributes each entry returned by GetFiles that is not
        /// itself a directory, with no recursion into subfolders; any other input path is added as
        /// a single file.
        /// </summary>
        private void SetUpFileToConvert()
        {

            // GetAttributes can throw for a missing or malformed path; ConvertWithParams catches
            // IOException and ArgumentException from here and marks the input invalid.
            if (this.FileSystem.GetAttributes(this.InputModel.Input).HasFlag(FileAttributes.Directory))
            {
                string[] directoryFiles = this.FileSystem.GetFiles(this.InputModel.Input);

                foreach (string file in directoryFiles.Where(file => !this.FileSystem.GetAttributes(file).HasFlag(FileAttributes.Directory)))
                {
                    this.GlobalInputParameters.FilesToConvert.Add(new FileToConvert(file));
                }
            }
            else
            {
                this.GlobalInputParameters.FilesToConvert.Add(new FileToConvert(this.InputModel.Input));

            }

        }


        /// <summary>
        /// Runs even when the input is invalid. The output format entry is built from the raw
        /// Output text with an empty first argument, and existing files are always overwritten.
        /// </summary>
        private void SetUpGlobalInputParameters()
        {

            this.GlobalInputParameters.OverwriteExistingFiles = true;
            this.GlobalInputParameters.SelectedOutputFormat = new OutputFormatsLanguageEntry("", this.InputModel.Output);
            this.GlobalInputParameters.OutputDirectory = this.InputModel.Outputdir;
            this.GlobalInputParameters.SaveMetadata = true;

        }



        #endregion internal methodss

        /// <summary>
        /// Any failure (unparseable arguments, an unreadable input path, an invalid licence or an
        /// unknown output format) returns ExitCodes.LicenceInvalid. Success is returned only after
        /// Run has been called.
        /// </summary>
        public ExitCodes ConvertWithParams(string[] startupEventArgs)
        {

            this.IsValid = InputModelSetup.SetUpInputModel(startupEventArgs, this.InputModel);
            if (this.IsValid)
            {
                try
                {
                    this.SetUpFileToConvert();
                }
                catch (Exception exception) when (exception is IOException || exception is ArgumentException)
                {
                    this.IsValid = false;
                }
            }
            this.SetUpGlobalInputParameters();
            // Must follow the argument parsing, because the format check reads InputModel.Output.
            this.ValidateInput();

            if (!this.IsValid)
            {
                return ExitCodes.LicenceInvalid;
            }

            this.Run();

            return ExitCodes.Success;
        }

        /// <summary>
        /// Can only set IsValid to false, never back to true. The format check passes when any
        /// known output format has a FileExtensionWithoutDot equal to Output ignoring case; for
        /// example, "CSV" matches an extension of "csv".
        /// </summary>
        private void ValidateInput()
        {
            if (!this.ActivationHelper.IsValidLicence() || this.OutputFormatsLanguage.OutputFormats.FirstOrDefault(x => x.FileExtensionWithoutDot.IsTheSameIgnoreCase(this.InputModel.Output)) == null)
            {
                this.IsValid = false;
            }


        }

        private void Run()
        {
            this.CancellationTokenSource = new CancellationTokenSource();
            this.ConvertAllFiles.Convert(this.CancellationTokenSource);

        }

        #region "Cleanup"

        protected virtual void Dispose(bool disposing)
        {

            // The flag is set before anything is released, so a repeated Dispose call does
            // nothing.
            if (this.Disposed == false)
            {
                this.Disposed = true;

                if (disposing)
                {
                    this.CancellationTokenSource?.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion //Cleanup
    }
}

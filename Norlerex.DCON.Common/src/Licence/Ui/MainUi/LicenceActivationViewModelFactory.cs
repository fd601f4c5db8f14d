/*
 * Builds the activation view model for one catalogue number. It passes new open and save file
 * dialog services and two fixed address strings, and each call creates fresh dialog services.
 */
using Norlerex.DCON.Common.Licence.Activation;
using Norlerex.DCON.Common.Licence.Activation.Ui;
using Norlerex.Wpf.Standard.Services.File.Open;
using Norlerex.Wpf.Standard.Services.File.Save;

namespace Norlerex.DCON.Common.Licence.Ui.MainUi
{
    public class LicenceActivationViewModelFactory
    {
        public LicenceActivationViewModel CreateViewModel(IActivationHelper activationHelper, string catalogueNumber)
        {
            return new LicenceActivationViewModel(
                activationHelper,
                new OpenFileDialogService(),
                new SaveFileDialogService(),
                catalogueNumber,
                "sales@vendor.example",
                "export@vendor.example");
        }
    }
}

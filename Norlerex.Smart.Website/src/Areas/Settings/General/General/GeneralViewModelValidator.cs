/*
 * FluentValidation rules: the device name must be non-empty, whitespace only counting as empty,
 * and at most DeviceNameConstants.MaxDeviceNameLength characters.
 */
using Norlerex.Smart.Services.Infrastructure.Configuration;
using FluentValidation;

namespace Norlerex.Smart.Website.Areas.Settings.General.General
{
    public sealed class GeneralViewModelValidator : AbstractValidator<GeneralViewModel>
    {
        public GeneralViewModelValidator()
        {
                RuleFor(x => x.DeviceName)
                .NotEmpty()
                .MaximumLength(DeviceNameConstants.MaxDeviceNameLength);
        }
    }
}

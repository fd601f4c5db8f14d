/*
 * Validates a Sequence with FluentValidation rules built once in the constructor. Range, presence
 * and duplicate checks on SequenceNumber apply only when the operating mode is not
 * SequenceController. Product name, steps, unlocking behaviour and default-template fields are
 * checked in every mode. Each step goes through the injected single-step validator, and
 * mode-specific checks go to SequenceControllerValidation or ExternalControllerValidation. Further
 * custom rules limit image count and size and require at least 2000 MB of free disk space. Most
 * failure messages come from the translation service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.OperatingModeValidation;
using Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation
{
    public sealed class SequenceValidation : AbstractValidator<Sequence>
    {
        /// <summary>
        /// Compared against the string length of each image, so the limit is 2,000,000 characters.
        /// </summary>
        public const int MaximumImageLength = 2000000;
        public const int MaximumImageCount = 50;
        /// <summary>
        /// Compared against the available free space, converted to whole megabytes.
        /// </summary>
        const int MinimumRequiredDiskSpaceInMegabyte = 2000;

        public SequenceValidation(ITranslationService translationService,
                                  ISequenceDbService sequenceDbService,
                                  SingleSequenceValidation validation)
        {
            // Inclusive range from 1 to 48.
            RuleFor(m => m.SequenceNumber)
                .GreaterThanOrEqualTo(1)
                .LessThanOrEqualTo(48)
                .When(x => x.SequenceIsValidForOperationMode != OperatingMode.SequenceController);
            RuleFor(m => m.SequenceNumber)
                .NotNull()
                .When(x => x.SequenceIsValidForOperationMode != OperatingMode.SequenceController);
            RuleFor(m => m.SequenceNumber)
                .NotEmpty()
                .When(x => x.SequenceIsValidForOperationMode != OperatingMode.SequenceController);
            RuleFor(m => m.ProductName)
                .NotEmpty()
                .MaximumLength(128);

            RuleFor(m => m.SequenceSteps)
                .NotNull()
                .NotEmpty();

            // Queries storage for another sequence with the same number, passing the sequence's
            // own identifier along with it. The message is translated once, when the validator is
            // constructed, not on each validation.
            RuleFor(l => l)
                .Must(l => !sequenceDbService.HasAnyDuplicateForSequenceNumber(l.SequenceIdentifier, l.SequenceNumber))
                .When(x => x.SequenceIsValidForOperationMode != OperatingMode.SequenceController)
                .WithMessage(translationService.Translate("DuplicateSequenceNumber"));

            RuleForEach(x => x.SequenceSteps)
                .SetValidator(validation);

            RuleFor(m => m.PartUnlockingBehaviour)
                .NotNull();

            // The retry count must be at least 0, checked only when a default template exists and
            // its retry on NIO is enabled.
            RuleFor(m => m.DefaultTemplate.RetryOnNio.RetryCountOnNioUntilPartFailure)
                .GreaterThanOrEqualTo(0)
                .When(m => m.DefaultTemplate != null && m.DefaultTemplate.RetryOnNio.IsEnabled);

            RuleFor(m => m.DefaultTemplate.PositionTolerance)
                .NotNull()
                .When(m => m.DefaultTemplate != null);
            // The custom rule receives both the mode and the whole sequence, because the mode
            // checks inspect the steps.
            RuleFor(m => m.SequenceIsValidForOperationMode)
                .Custom((mode, context) => ValidateOperationMode(mode, context.InstanceToValidate, context, translationService));

            RuleFor(m => m.ProductImages)
                .Custom((mode, context) => ValidateImages(mode, context, translationService));
            // Runs on every validation, independent of any sequence field.
            RuleFor(m => m)
                .Custom((mode, context) => ValidateRemainingFileSize(context, translationService));

        }

        private static void ValidateRemainingFileSize(ValidationContext<Sequence> context,
                                                      ITranslationService translationService)
        {
            // The directory returned by the file access wrapper decides which drive is measured.
            var path = FileAccessWrapper.GetExistingDirectoryPathFor("");
            var driveInfo = new DriveInfo(path);
            var size = driveInfo.AvailableFreeSpace;
            // Integer division truncates. For example, 2,096,103,424 bytes gives 1999 MB and
            // fails, while exactly 2000 MB passes because the check uses less-than.
            var sizeInMegabyte = size / 1024 / 1024;
            if (sizeInMegabyte < MinimumRequiredDiskSpaceInMegabyte)
            {
                context.AddFailure(translationService.Translate("NoDiscSpaceAvailable"));
            }
        }

        private static void ValidateImages(IReadOnlyList<string>? images,
                                           ValidationContext<Sequence> context,
                                           ITranslationService translationService)
        {
            // A null list adds one failure and stops the image checks.
            if (images == null)
            {
                context.AddFailure(translationService.Translate("AtLeastOneImagesRequired"));
                return;
            }
            var sequence = context.InstanceToValidate;
            // AnyOrder mode allows at most one image. Returning here skips the count and size
            // checks.
            if (sequence.PositionMode == PositionMode.AnyOrder && sequence.ProductImages.Count > 1)
            {
                context.AddFailure(translationService.Translate("RandomModeDoesNotAllowManyImages"));
                return;
            }
            // More than 50 images fails and stops; exactly 50 is allowed.
            if (images.Count > MaximumImageCount)
            {
                context.AddFailure(translationService.Translate("ImageTooMany", MaximumImageCount));
                return;
            }
            // Every null, empty or over-length image adds its own failure with its zero-based
            // index, so one sequence can report several.
            for (var i = 0; i < images.Count; i++)
            {
                var image = images[i];
                if (string.IsNullOrEmpty(image) || image.Length > MaximumImageLength)
                {
                    context.AddFailure(translationService.Translate("ImageExceededMaximumSize", i));
                }
            }
        }
        
        private static void ValidateOperationMode(OperatingMode mode,
                                                Sequence sequence,
                                                ValidationContext<Sequence> context,
                                                ITranslationService translationService)
        {
            // Mode checks are skipped without steps, a case the SequenceSteps rule already
            // reports.
            if (sequence.SequenceSteps == null || sequence.SequenceSteps.Count == 0)
                return;
            if (mode == OperatingMode.SequenceController)
            {
                SequenceControllerValidation.Validate(mode, sequence, context, translationService);
            }

            else if (mode == OperatingMode.ExternalController)
            {
                ExternalControllerValidation.Validate(sequence, context, translationService);
            }
            else
            {
                // Any mode other than the two handled ones fails with an untranslated message.
                context.AddFailure("Operation mode not allowed");
            }
        }
    }
}

/*
 * Validates a barcode entry before it is stored. It checks the required text fields and their
 * lengths, a priority from 1 to 100, an existing sequence, a cap of 100 entries for new barcodes,
 * and rules on the list of recipes. Checks that need the database or the sequence store run in
 * Custom rules, which read the whole entry from the validation context and ignore the single value
 * the rule is attached to.
 */
using System;
using System.Linq;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;
using FluentValidation;
using FluentValidation.Validators;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Api
{
    public class BarcodeValidation : AbstractValidator<BarCodeEntry>
    {
        /// <summary>
        /// Used both as the highest allowed priority and as the number of stored entries at which
        /// new barcodes are refused.
        /// </summary>
        private const int MaximalBarCodeCount = 100;
        private readonly IBarcodeDbService Database;
        private readonly ITranslationService TranslationService;
        private readonly ISequenceDbService SequenceDbService;

        public BarcodeValidation(IBarcodeDbService database, ITranslationService translationService, ISequenceDbService sequenceDbService)
        {
            Database = database;
            TranslationService = translationService;
            SequenceDbService = sequenceDbService;

            RuleFor(x => x.Recipes)
                .NotNull().WithMessage(translationService.Translate("RecipesMustNotBeNullOrEmpty"))
                .NotEmpty().WithMessage(translationService.Translate("RecipesMustNotBeNullOrEmpty"));


            RuleFor(x => x.BarcodeExample)
                .NotNull().WithMessage(translationService.Translate("BarcodeExampleMustNotBeNullOrEmpty"))
                .NotEmpty().WithMessage(translationService.Translate("BarcodeExampleMustNotBeNullOrEmpty"))
                .MaximumLength(30).WithMessage(translationService.Translate("BarcodeExampleMaximumLenght"));


            RuleFor(x => x.Priority)
                .GreaterThanOrEqualTo(1)
                .LessThanOrEqualTo(MaximalBarCodeCount).WithMessage(translationService.Translate("PriorityMustBeBetweenOneAndOnehundred"));

            RuleFor(x => x.Description)
                .NotEmpty().WithMessage(translationService.Translate("BarcodeDescriptionMustNotBeNullOrEmpty"))
                .NotNull().WithMessage(translationService.Translate("BarcodeDescriptionMustNotBeNullOrEmpty"))
                .MaximumLength(255).WithMessage(translationService.Translate("BarcodeDescriptionLengthNotOver255"));

            // The lambda parameter is unused; ValidateSequenceNumber reads ShouldUseSequenceId
            // from the entry itself.
            RuleFor(x => x.ShouldUseSequenceId).GreaterThan(0).Custom((userName, context) => { ValidateSequenceNumber(context); });
            RuleFor(x => x.BarcodeId).Custom((userName, context) => { ValidateTooManyEntries(context); });
            RuleFor(x => x.Recipes).Custom((userName, context) => { ValidateRanges(context); });
        }

        private void ValidateSequenceNumber(ValidationContext<BarCodeEntry> context)
        {
            var barCode = context.InstanceToValidate;

            // Adds a failure when the sequence store reports no entry with the given id.
            var doesSequenceExists = SequenceDbService.DoesIdExists(barCode.ShouldUseSequenceId);
            if (!doesSequenceExists)
                context.AddFailure(TranslationService.Translate("SequenceDoesNotExist"));
        }

        private void ValidateTooManyEntries(ValidationContext<BarCodeEntry> context)
        {
            try
            {
                var instance = context.InstanceToValidate;
                // Updates of an existing entry are skipped, because they do not add to the stored
                // count.
                if (instance.BarcodeId.HasValue)
                {
                    return;
                }

                var currentEntries = Database.CurrentCount();

                // A new entry is refused when the stored count equals MaximalBarCodeCount, for
                // example when 100 entries are already stored.
                if (currentEntries == MaximalBarCodeCount) context.AddFailure(TranslationService.Translate("TooManyBarcodes"));
            }
            catch (Exception)
            {
            }
        }

        private void ValidateRanges(ValidationContext<BarCodeEntry> context)
        {
            try
            {
                var instance = context.InstanceToValidate;
                // A null list is left to the NotNull rule on Recipes, which already reports it.
                if (instance.Recipes == null)
                {
                    return;
                }

                // More than 20 recipes is a failure, but checking continues, so one request can
                // collect several messages.
                if (instance.Recipes.Count > 20)
                {
                    context.AddFailure(TranslationService.Translate("TooManyRecipes"));
                }

                var distinctPosition = instance.Recipes.Select(c => c.CharacterPosition).Distinct();

                // Duplicate positions shrink the distinct count: positions 0, 3 and 3 give 2
                // distinct values against 3 recipes, so a failure is added.
                if (distinctPosition.Count() != instance.Recipes.Count)
                {
                    context.AddFailure(TranslationService.Translate("CharactersInBarcodeAreNotDistinct"));
                }

                // Each recipe must give exactly one character to match; null, empty and longer
                // strings all fail.
                var hasEmpty = instance.Recipes.Any(c => string.IsNullOrEmpty(c.ShouldMatchCharacter) ||
                                                         c.ShouldMatchCharacter.Length > 1);
                if (hasEmpty)
                {
                    context.AddFailure(TranslationService.Translate("PositionsAreEmptyOrGreaterOne"));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Validates a single sequence step. Validate first runs the rules built in the constructor: the
 * display name, plus the override template rules when the step overrides the default template. It
 * then picks ShowMessageValidation or FastenPositionValidation by StepType and merges all failures
 * into one result. Any other step type throws instead of failing validation.
 */
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using FluentValidation;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Api.Validation.Steps
{
    public sealed class SingleSequenceValidation : AbstractValidator<ISequenceStep>
    {
        public SingleSequenceValidation()
        {
            // Null fails, but an empty name passes, up to 255 characters.
            RuleFor(x => x.DisplayName).NotNull().MaximumLength(255);

            // all default template settings can be null if not overwritten
            When(x => x.ShouldOverWriteDefaultTemplate,
                () => RuleFor(x => x.OverwriteDefaultTemplate).NotNull());

            // Applies only when the step overwrites the default template and one is present, so a
            // null template is never dereferenced here.
            When(x => x.ShouldOverWriteDefaultTemplate && x.OverwriteDefaultTemplate != null,
                () => RuleFor(x => x.OverwriteDefaultTemplate.RetryOnNio).NotNull());

            // if Nio should be retried, count can't be less than 0 --> otherwise endless loop
            When(m => m.OverwriteDefaultTemplate != null && m.OverwriteDefaultTemplate.RetryOnNio != null &&
                      m.OverwriteDefaultTemplate.RetryOnNio.IsEnabled,
                () => RuleFor(m => m.OverwriteDefaultTemplate.RetryOnNio.RetryCountOnNioUntilPartFailure)
                    .GreaterThanOrEqualTo(0));

            // Like the RetryOnNio rule, this is guarded by a null check. A missing template then
            // yields only the NotNull failure and never dereferences null.
            When(m => m.ShouldOverWriteDefaultTemplate && m.OverwriteDefaultTemplate != null,
                () => RuleFor(m => m.OverwriteDefaultTemplate.PositionTolerance).NotNull());
        }

        public override FluentValidation.Results.ValidationResult Validate(
            ValidationContext<ISequenceStep> context)
        {
            var failures =
                new System.Collections.Generic.List<FluentValidation.Results.ValidationFailure>();
            // Runs the constructor's RuleFor rules. Their errors are copied first, so common
            // failures come before type-specific ones.
            var result = base.Validate(context);
            failures.AddRange(result.Errors);
            if (context.InstanceToValidate.StepType == StepType.ShowMessage)
            {
                var sequenceWithMessageValidator = new ShowMessageValidation();
                // The cast holds only while StepType matches the concrete type. A mismatch throws
                // InvalidCastException instead of reporting a failure.
                var fastenPositionValidationResult =
                    sequenceWithMessageValidator.Validate(
                        (SequenceShowMessage) context.InstanceToValidate);
                failures.AddRange(fastenPositionValidationResult.Errors);
            }
            else if (context.InstanceToValidate.StepType == StepType.FastenPosition)
            {
                var fastenPositionValidation = new FastenPositionValidation();
                var fastenPositionValidationResult =
                    fastenPositionValidation.Validate((SequenceFastenPosition) context.InstanceToValidate);
                failures.AddRange(fastenPositionValidationResult.Errors);
            }
            else
            {
                // Adding a new step type requires a branch here. Otherwise validating it throws.
                throw new System.NotSupportedException();
            }

            return new FluentValidation.Results.ValidationResult(failures);
        }
    }
}

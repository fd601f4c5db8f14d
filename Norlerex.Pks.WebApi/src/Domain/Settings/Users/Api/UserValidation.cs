/*
 * Validates a User with FluentValidation: fixed length rules on UserName, then two custom checks
 * that look up stored users through IUserServiceDb. Failure messages are looked up by key through
 * ITranslationService. Both custom checks read the whole User from the validation context, not
 * only the name.
 */
using System;
using FluentValidation;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Api
{
    public sealed class UserValidation : AbstractValidator<User>
    {
        /// <summary>
        /// ValidateTooManyUsers compares the stored user count against this value by equality.
        /// </summary>
        const int MaximalUserCount = 101;

        private readonly IUserServiceDb Database;
        private readonly ITranslationService TranslationService;

        public UserValidation(IUserServiceDb database, ITranslationService translationService)
        {
            Database = database;
            TranslationService = translationService;

            // The minimum and maximum lengths come from constants on User.
            RuleFor(x => x.UserName)
           .NotNull()
            .NotEmpty()
            .MinimumLength(User.MinLengthUserName)
            .MaximumLength(User.MaxLengthUserName);

            // The two custom checks are separate rules on UserName, so each runs independently of
            // the other.
            RuleFor(x => x.UserName)
            .Custom((userName, context) =>
            {
                ValidateDuplicate(context);
            });

            RuleFor(x => x.UserName)
            .Custom((userName, context) =>
            {
                ValidateTooManyUsers(context);
            });
        }

        private void ValidateDuplicate(ValidationContext<User> context)
        {
            try
            {
                var viewModel = context.InstanceToValidate;
                // Both the id and the name are passed, and the lookup's result alone decides the
                // duplicate failure.
                var isDuplicated = Database.HasDuplicate(viewModel.UserId, viewModel.UserName);

                if (isDuplicated)
                    context.AddFailure(TranslationService.Translate("DuplicateUserName"));

                if (viewModel.UserGroup == UserGroup.NorlerexService)
                    context.AddFailure(TranslationService.Translate("TooManyUsers"));
            }

            catch (Exception)
            { }
        }

        private void ValidateTooManyUsers(ValidationContext<User> context)
        {
            try
            {
                var viewModel = context.InstanceToValidate;

                // Only users with a null or empty UserId go on to the count check.
                if (!string.IsNullOrEmpty(viewModel.UserId))
                    return;

                var userCount = Database.CurrentUserCount();

                if (userCount == MaximalUserCount)
                    context.AddFailure(TranslationService.Translate("DuplicateToManyUsers"));
            }

            catch (Exception)
            { }
        }
    }
}

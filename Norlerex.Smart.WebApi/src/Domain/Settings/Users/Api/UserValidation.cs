/*
 * Checks a User before it is stored. The name must be non-empty and within the model's length
 * bounds, and must not already exist in the database. A user in the NorlerexService group also
 * gets a failure. A user without an id is refused when the stored count has reached the limit.
 * Exceptions thrown during the database checks are swallowed, so that check then adds no failure.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using FluentValidation;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Api;

public sealed class UserValidation : AbstractValidator<User>
{
	private readonly IUserServiceDb Database;
	private readonly ITranslationService TranslationService;

	/// <summary>
	/// ValidateTooManyUsers refuses a new user only when the stored count equals this value
	/// exactly, e.g. 101.
	/// </summary>
	private const int MaximalUserCount = 101;

	public UserValidation(IUserServiceDb database, ITranslationService translationService)
	{
		Database = database;
		TranslationService = translationService;

		RuleFor(x => x.UserName)
			.NotNull()
			.NotEmpty()
			.MinimumLength(User.MinLengthUserName)
			.MaximumLength(User.MaxLengthUserName);

		// These are separate rules, so they run even when the length rules above have failed; both
		// read the whole user from the context.
		RuleFor(x => x.UserName).Custom((userName, context) =>
		{
			ValidateDuplicate(context);
		});

		RuleFor(x => x.UserName).Custom((userName, context) =>
		{
			ValidateTooManyUsers(context);
		});
	}

	private void ValidateDuplicate(ValidationContext<User> context)
	{
		try
		{
			var user = context.InstanceToValidate;
			var hasDuplicate = Database.HasDuplicate(user.UserId, user.UserName);
			if (hasDuplicate)
			{
				context.AddFailure(TranslationService.Translate("DuplicateUserName"));
			}

			if (user.UserGroup == UserGroup.NorlerexService)
			{
				context.AddFailure(TranslationService.Translate("TooManyUsers"));
			}
		}
		catch (Exception)
		{
		}
	}

	private void ValidateTooManyUsers(ValidationContext<User> context)
	{
		try
		{
			var user = context.InstanceToValidate;
			// A non-empty UserId skips the count check, so only users without an id are limited.
			if (!string.IsNullOrEmpty(user.UserId))
			{
				return;
			}

			var userCount = Database.CurrentUserCount();
			if (userCount == MaximalUserCount)
			{
				context.AddFailure(TranslationService.Translate("DuplicateToManyUsers"));
			}
		}
		catch (Exception)
		{
		}
	}
}

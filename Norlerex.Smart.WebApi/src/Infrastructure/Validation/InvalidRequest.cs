/*
 * Wraps error text in an ErrorFailedDescription. One overload turns a single message into one
 * entry, and the other adds one entry per FluentValidation failure, in list order, copying only
 * its ErrorMessage.
 */
using Norlerex.Smart.Services.Infrastructure.Exceptions;
using FluentValidation.Results;
using System.Collections.Generic;
using static Norlerex.Smart.Services.Infrastructure.Exceptions.ErrorFailedDescription;

namespace Norlerex.Smart.WebApi.Infrastructure.Validation;

public static class InvalidRequest
{
    public static ErrorFailedDescription IsInvalid(string message)
    {
        ErrorFailedDescription description = new ErrorFailedDescription();
        description.Errors.Add(new ErrorFailedEntry() { Description = message });

        return description;
    }

    public static ErrorFailedDescription IsInvalid(IList<ValidationFailure> modelState)
    {
        ErrorFailedDescription description = new ErrorFailedDescription();

        // An empty failure list yields a description with no entries added.
        foreach (ValidationFailure entry in modelState)
        {
            var error = ToErrorMessage(entry);
            description.Errors.Add(error);
        }

        return description;
    }

    private static ErrorFailedEntry ToErrorMessage(ValidationFailure entry)
    {
        var description = new ErrorFailedEntry();
        description.Description = entry.ErrorMessage;
        return description;
    }
}

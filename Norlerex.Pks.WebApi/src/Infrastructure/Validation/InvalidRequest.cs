/*
 * Builds ErrorFailedDescription responses for rejected requests, either from a single message or
 * from a list of FluentValidation failures.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using FluentValidation.Results;
using static Norlerex.Pks.Services.Infrastructure.Exceptions.ErrorFailedDescription;

namespace Norlerex.Pks.WebApi.Infrastructure.Validation
{
    public static class InvalidRequest
    {
        /// <summary>
        /// The message becomes the description of the single entry.
        /// </summary>
        public static ErrorFailedDescription IsInvalid(string message)
        {
            var returnObject = new ErrorFailedDescription();
            var entry = new ErrorFailedEntry {Description = message};

            returnObject.Errors.Add(entry);
            return returnObject;
        }

        /// <summary>
        /// Adds one entry per failure in list order, so an empty list gives a description with no
        /// entries.
        /// </summary>
        public static ErrorFailedDescription IsInvalid(IList<ValidationFailure> modelState)
        {
            var returnObject = new ErrorFailedDescription();
            foreach (var entry in modelState)
            {
                var errorLog = ToErrorMessage(entry);
                returnObject.Errors.Add(errorLog);
            }

            return returnObject;
        }

        /// <summary>
        /// Only ErrorMessage is copied; the property name and the other failure details are
        /// dropped.
        /// </summary>
        private static ErrorFailedEntry ToErrorMessage(ValidationFailure entry)
        {
            var returnObject = new ErrorFailedEntry();
            returnObject.Description = entry.ErrorMessage;
            return returnObject;
        }
    }
}

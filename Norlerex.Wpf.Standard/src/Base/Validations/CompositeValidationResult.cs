/*
 * A validation result that carries the results of a nested validation, so a parent property can
 * report one summary message while keeping each inner failure.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Wpf.Standard.Base.Validations;

public sealed class CompositeValidationResult : ValidationResult
{
    /// <summary>
    /// Holds the inner results in the order they were added; it starts empty and is never cleared
    /// by this class.
    /// </summary>
    public List<ValidationResult> Results = new();


    public CompositeValidationResult(string errorMessage) : base(errorMessage)
    {
    }

    public CompositeValidationResult(string errorMessage, IEnumerable<string> memberNames) : base(errorMessage,
        memberNames)
    {
    }

    public CompositeValidationResult(ValidationResult validationResult) : base(validationResult)
    {
    }

    public void AddResult(ValidationResult validationResult)
    {
        Results.Add(validationResult);
    }
}

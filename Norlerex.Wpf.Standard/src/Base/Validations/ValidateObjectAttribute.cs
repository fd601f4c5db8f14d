/*
 * Validates the object held in a property by running data-annotation validation on it. Failures
 * are wrapped in one composite result, so errors in a nested object fail the parent property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
#pragma warning disable 1591

namespace Norlerex.Wpf.Standard.Base.Validations;

[AttributeUsage(AttributeTargets.Property)]
public sealed class ValidateObjectAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // A null object passes; combine with Required if the property must be set.
        if (value == null) return ValidationResult.Success;

        var results = new List<ValidationResult>();
        var context = new ValidationContext(value, null, null);
        // Passing true checks every attribute on each property, not just Required. Nested
        // properties carrying this attribute re-enter this method, which lets validation go down
        // the object graph.
        Validator.TryValidateObject(value, context, results, true);

        if (results.Any())
        {
            var compositeResult = new CompositeValidationResult("Validation for " + validationContext.DisplayName + " failed!");
            results.ForEach(compositeResult.AddResult);

            return compositeResult;
        }

        return ValidationResult.Success;
    }
}

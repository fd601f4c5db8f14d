/*
 * Passes only for a non-blank string naming a directory that exists when the check runs. Any value
 * that is not a string fails.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace Norlerex.Wpf.Standard.Base.Validations;

[AttributeUsage(AttributeTargets.Property)]
public sealed class DirectoryExistsAttribute : ValidationAttribute
{
    public override bool IsValid(object value)
    {
        var controlFileDirectory = value as string;

        if (string.IsNullOrEmpty(controlFileDirectory)) return false;

        return Directory.Exists(controlFileDirectory);
    }
}

/*
 * Passes only for a non-blank string naming a file that exists. Any value that is not a string
 * fails.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace Norlerex.Wpf.Standard.Base.Validations;

[AttributeUsage(AttributeTargets.Property)]
public sealed class FileExistsAttribute : ValidationAttribute
{
    public override bool IsValid(object value)
    {
        var path = value as string;
        if (string.IsNullOrEmpty(path)) return false;
        return File.Exists(path);
    }
}

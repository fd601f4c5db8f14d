/*
 * Validates a list-of-paths property: it passes only when the value is a non-empty List of strings
 * in which every entry is a non-blank path to an existing file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace Norlerex.Wpf.Standard.Base.Validations;

[AttributeUsage(AttributeTargets.Property)]
public sealed class AllFilesInListExistAttribute : ValidationAttribute
{
    public override bool IsValid(object value)
    {
        // Any value that is not a List of strings, such as a string array, becomes null here and
        // so fails.
        var values = value as List<string>;

        if (IsNullOrEmpty(values)) return false;

        foreach (var file in values)
        {
            // The first blank entry or missing file fails the whole list, and the remaining
            // entries are not checked.
            if (string.IsNullOrEmpty(file)) return false;
            if (!File.Exists(file)) return false;
        }

        return true;
    }

    private bool IsNullOrEmpty(List<string> listValue)
    {
        if (listValue == null) return true;

        if (listValue.Count == 0) return true;

        return false;
    }
}

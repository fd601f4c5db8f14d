/*
 * Replaces each character that Path.GetInvalidFileNameChars reports with an underscore, keeping
 * backslash and forward slash so that folder separators survive. "a:?b" becomes "a__b".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.OperatorGuidance.Services.Logic.Documentation
{
    public static class PathExtensions
    {
        public static string ReplaceInvalidFileNameChars( this string path)
        {
            List<char> invalidCharaktersAsList = System.IO.Path.GetInvalidFileNameChars().ToList();
            invalidCharaktersAsList.Remove('\\');
            invalidCharaktersAsList.Remove('/');

            return string.Join("_", path.Split(invalidCharaktersAsList.ToArray()));
        }
    }
}

/*
 * Contract for converting one FileToConvert, listing supported extensions and testing a path with
 * IsAst12File.
 */
using System.Collections.Generic;
using Norlerex.DataExchange.View.Infrastructure.Model;

namespace Norlerex.DataExchange.View.Logic
{
    using System;

    public interface IConvertAFile
    {
        List<String> SupportedExtensions { get; }

        void Convert(FileToConvert file);

        Boolean IsAst12File(String file);
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norlerex.DataExchange.View.Infrastructure.Model;

namespace Norlerex.DataExchange.View.Logic
{
    /// <summary>
    /// Converts every pending file with the converter for its extension; a file no converter
    /// takes is marked as failed.
    /// </summary>
    public class ConvertAllFiles : IConvertAllFiles
    {
        private readonly GlobalInputParameters GlobalInputParameters;
        private readonly AllFileConverters AllFileConverters;

        public ConvertAllFiles(GlobalInputParameters globalInputParameters, AllFileConverters allFileConverters)
        {
            GlobalInputParameters = globalInputParameters;
            AllFileConverters = allFileConverters;
        }

        public void Convert(CancellationTokenSource cancellationTokenSource)
        {
            foreach (FileToConvert file in GlobalInputParameters.FilesToConvert.Where(f => f.ConversionResult == ConversionResult.Pending))
            {
                if (cancellationTokenSource.IsCancellationRequested)
                    break;

                IConvertAFile converter = AllFileConverters.Converters.FirstOrDefault(c => c.SupportedExtensions.Contains(Path.GetExtension(file.FilePath), StringComparer.OrdinalIgnoreCase));
                if (converter == null)
                    file.ConversionResult = ConversionResult.Error;
                else
                    converter.Convert(file);
            }
        }
    }

    /// <summary>
    /// The converters of all input formats.
    /// </summary>
    public class AllFileConverters
    {
        public AllFileConverters(AdfsFileConverter adfsFileConverter)
        {
            Converters = new List<IConvertAFile> { adfsFileConverter };
        }

        public List<IConvertAFile> Converters { get; }
    }
}

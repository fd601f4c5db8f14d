/*
 * Reads an ADFS file from disk into a ScrewingDataConverter using default units, accepting only
 * FFS V2 files.
 */
using System;
using System.IO;
using Norlerex.FFS.Chart;

namespace Norlerex.FileFormats.Core.Adfs
{
    public class ReadMeasuredValuesFromAdfsFile
    {
        private readonly FileInfo FileInfo;

        public ReadMeasuredValuesFromAdfsFile(string filePath)
        {
            FileInfo = new FileInfo(filePath);
        }

        public ScrewingDataConverter ReadFile()
        {
            var ffsFile = new ScrewingDataConverter();
            ffsFile.SetConversionUnits(UnitSet.DefaultUnits);
            ffsFile.Convert(FileInfo, false);

            // The check runs after conversion, so a rejected file is fully converted before
            // ArgumentException is thrown.
            if (ffsFile.CheckFileType(FileInfo) && ffsFile.IsFFSV2File)
                return ffsFile;

            throw new ArgumentException("Unsupported file");
        }
    }
}

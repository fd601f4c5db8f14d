using nNorlerexGrid;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Reads an FFS V2 result file (adaptive DFS, ".dfe") through V2FileHandler and offers its
    /// curves, step names, header data and dataset.
    /// </summary>
    public class ScrewingDataConverter
    {
        private UnitSet conversionUnits = UnitSet.DefaultUnits;

        public bool IsFFSV2File { get; private set; }
        public List<Curve> FFSCurves { get; private set; } = new List<Curve>();
        public Dictionary<byte, string> ProcessStepNames { get; private set; } = new Dictionary<byte, string>();
        public ADFSFileInfo FileInfo { get; private set; }
        public SoftwareVersionInfo SoftwareVersionInfo { get; private set; }
        public bool? ProcessState { get; private set; }
        public string ErrorNumber { get; private set; }
        public string DataSet_JsonString { get; private set; }

        public void SetConversionUnits(UnitSet units)
        {
            conversionUnits = units;
        }

        public bool CheckFileType(FileInfo file)
        {
            return file.Exists && string.Equals(file.Extension, ".dfe", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads all known entries. With convertUnits every curve is recalculated from the unit it
        /// was saved in to the matching unit of the conversion set.
        /// </summary>
        public bool Convert(FileInfo file, bool convertUnits)
        {
            var handler = new V2FileHandler();
            using (var br = new BinaryReader(file.OpenRead()))
            {
                IsFFSV2File = handler.ReadAllKnownEntries(br);
                // V2DatasetHandler stores the dataset as a plain string, which the known-type reader skips.
                br.BaseStream.Position = 0;
                DataSet_JsonString = handler.DataSet_JsonString ?? V2DatasetHandler.ReadDatasetInformations(br);
            }

            FFSCurves = handler.Curves ?? new List<Curve>();
            ProcessStepNames = handler.ProcessStepdefinitions ?? new Dictionary<byte, string>();
            if (handler.FileInfo != null)
            {
                FileInfo = new ADFSFileInfo();
                FileInfo.CopyValuesFrom(handler.FileInfo);
            }
            if (handler.SoftwareVersionInfo != null)
            {
                SoftwareVersionInfo = new SoftwareVersionInfo(handler.SoftwareVersionInfo.VersionSPS, handler.SoftwareVersionInfo.VersionVisu);
            }
            ProcessState = handler.ProcessState?.State;
            ErrorNumber = handler.ProcessState?.ErrorNr;

            if (convertUnits)
            {
                FFSCurves.ForEach(Recalculate);
            }
            return IsFFSV2File;
        }

        private void Recalculate(Curve curve)
        {
            IUnit from = curve.OriginalUnit;
            IUnit to = UnitSet.GetUserUnit(conversionUnits, from);
            if (to == null || curve.CurvePoints == null)
                return;

            foreach (double key in curve.CurvePoints.Keys.ToList())
            {
                curve.CurvePoints[key] = UnitCommon.Recalculate((dynamic)from.getUnit(), (dynamic)to.getUnit(), (dynamic)curve.CurvePoints[key]);
            }
            curve.CurveUnit = UnitCommon.getDisplayUnit(to);
        }
    }
}

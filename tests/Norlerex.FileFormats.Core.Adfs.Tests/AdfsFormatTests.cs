using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using Norlerex.FFS;
using Norlerex.FFS.Chart;
using Norlerex.FileFormats.Core.Adfs;
using Norlerex.FileFormats.Core.Adfs.Header;
using Norlerex.FileFormats.Core.Standard.Model.Series;
using Xunit;

public class AdfsFormatTests
{
    /// <summary>
    /// An adaptive DFS file as the machine writes it: entries of the FFS V2 format.
    /// </summary>
    public static byte[] BuildAdfsFile(string curveName = "@TEXT_Drehmoment")
    {
        var stream = new MemoryStream();
        var bw = new BinaryWriter(stream);
        V2ProcessInfoHandler.WriteProcessInformations(bw, new iADFSFileInfo { MachineName = "M1", ProcessType = 2 });
        V2ProcessInfoHandler.WriteProcessStepNames(bw, new Dictionary<byte, string> { { 3, "Screw in" } });
        Write(bw, IdentifierDefinitions.ID_ProcessStepStates, new iProcessStepStates { ErrorNr = "0" });
        Write(bw, IdentifierDefinitions.ID_Curve, Curve(curveName, "N•m", 1.5));
        Write(bw, IdentifierDefinitions.ID_Curve, Curve("@TEXT_Prozessschritt", "", 3.0));
        Write(bw, IdentifierDefinitions.ID_Curve, Curve("@TEXT_VorschubStrom", "mA", 2500.0));
        V2DatasetHandler.WriteDataset(bw, new { Feed = new { Speed = 3, Force = 5 } });
        return stream.ToArray();
    }

    private static iCurvev1 Curve(string name, string unit, double y)
    {
        return new Curve { DisplayName = name, CurveUnit = unit, CurvePoints = new Dictionary<double, object> { { 0.25, y } } }.CreateClone();
    }

    private static void Write(BinaryWriter bw, uint id, object entry)
    {
        var fileEntry = new FileEntry(V2FileHandler.GetTypeFromUI, V2FileHandler.GetNrFromType);
        fileEntry.GetEntryData(id, entry, CompressionLevel.Optimal);
        fileEntry.writeTo(bw);
    }

    [Fact]
    public void AdfsFileIsReadIntoAMeasurementContainer()
    {
        var container = new AdfsFormat("Test", BuildAdfsFile()).Read();

        Assert.Equal(new[] { SeriesType.Torque, SeriesType.ProcessStep, SeriesType.SpindleCurrent }, container.MeasuredSeries.Select(s => s.SeriesType).ToArray());
        Assert.Equal(1.5m, container.MeasuredSeries[0].Points[0].Y.ValueInBaseUnit);
        Assert.Equal(2.5m, container.MeasuredSeries[2].Points[0].Y.ValueInBaseUnit);
        Assert.Equal("Screw in", container.MeasuredSeries[1].AnnotationsForUser.Single().Text);
        Assert.Equal("M1", container.HeaderInformation.GetValue<string>("MachineName"));
        Assert.Equal("TEXT_Prozess_iO", container.HeaderInformation.GetValue<string>("TEXT_STATUS"));
        Assert.NotNull(container.HeaderInformation.ImageToDisplay);
        Assert.Equal("Feed", container.ProcessData.Single().TextIdentifier);
        Assert.Equal(15m, container.HardwareInformation.TorqueMaximalInNewtonMetre);
    }

    [Fact]
    public void UnknownCurvesAndOtherFilesAreRefused()
    {
        Assert.Throws<KeyNotFoundException>(() => new AdfsFormat("Test", BuildAdfsFile("@TEXT_Unknown")).Read());

        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, BuildAdfsFile());
        Assert.Throws<ArgumentException>(() => new AdfsFormat("Test", path).Read());
        File.Delete(path);
    }

    [Fact]
    public void HoldDownForceSetpointIsAForce()
    {
        var serie = new AdfsFormat("Test", BuildAdfsFile("@TEXT_Niederhalter_Kraft @TEXT_Sollwert")).Read().MeasuredSeries[0];

        Assert.Equal(SeriesType.HoldDownSetpoint, serie.SeriesType);
        Assert.IsType<Norlerex.Core.Internationalisation.Units.Model.Force>(serie.UnitY);
        Assert.IsType<Norlerex.Core.Internationalisation.Units.Model.Force>(serie.Points[0].Y);
    }

    [Fact]
    public void ProcessDataJsonBecomesATree()
    {
        var sets = new JsonToProcessDataConverter("{\"Feed\":{\"Speed\":3,\"Force\":\"{\\\"Max\\\":5}\"}},{\"Id\":7}").GetDataSet();

        Assert.Equal(new[] { "Feed", "Id" }, sets.Select(s => s.TextIdentifier));
        var feed = Assert.IsType<List<Norlerex.FileFormats.Core.Standard.Model.Parameters.ProcessDataSet>>(sets[0].Value);
        Assert.Equal("3", feed[0].Value);
        Assert.Equal("Max", Assert.IsType<List<Norlerex.FileFormats.Core.Standard.Model.Parameters.ProcessDataSet>>(feed[1].Value).Single().TextIdentifier);
        Assert.Equal("7", sets[1].Value);
    }

    [Fact]
    public void ProcessDataKeepsListsNullsAndOnePropertyObjects()
    {
        var sets = new JsonToProcessDataConverter("{\"Steps\":[1,2],\"Note\":null,\"Feed\":{\"Speed\":3}}").GetDataSet();

        Assert.Equal(new[] { "Steps", "Note", "Feed" }, sets.Select(s => s.TextIdentifier));
        Assert.Equal(new object[] { "1", "2" }, Assert.IsType<List<Norlerex.FileFormats.Core.Standard.Model.Parameters.ProcessDataSet>>(sets[0].Value).Select(s => s.Value));
        Assert.Null(sets[1].Value);
        var feed = Assert.IsType<List<Norlerex.FileFormats.Core.Standard.Model.Parameters.ProcessDataSet>>(sets[2].Value).Single();
        Assert.Equal("Speed", feed.TextIdentifier);
        Assert.Equal("3", feed.Value);
    }

    [Fact]
    public void ConverterRecalculatesCurvesToTheConversionUnits()
    {
        string path = Path.GetTempFileName() + ".dfe";
        File.WriteAllBytes(path, BuildAdfsFile());
        var converter = new ScrewingDataConverter();
        var units = UnitSet.DeepClone(UnitSet.DefaultUnits);
        units.MomentumUnit = new MomentumUnit(nNorlerexGrid.MomentumEnum.NCm);
        converter.SetConversionUnits(units);

        Assert.True(converter.Convert(new FileInfo(path), true));
        Assert.Equal(150.0, (double)converter.FFSCurves[0].DisplayCurvePoints[0.25], 6);
        Assert.Equal("N•cm", converter.FFSCurves[0].CurveUnit);
        File.Delete(path);
    }
}

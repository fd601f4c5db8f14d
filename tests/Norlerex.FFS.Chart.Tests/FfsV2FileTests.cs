using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using Norlerex.FFS;
using Norlerex.FFS.Chart;
using Xunit;

public class FfsV2FileTests
{
    [Fact]
    public void WrittenEntriesAreReadBack()
    {
        var stream = new MemoryStream();
        var bw = new BinaryWriter(stream);
        V2ProcessInfoHandler.WriteProcessInformations(bw, new iADFSFileInfo { MachineName = "M1", ProcessType = 2 }, CompressionLevel.Optimal);
        V2ProcessInfoHandler.WriteProcessStepNames(bw, new Dictionary<byte, string> { { 1, "Screw in" } });
        var curve = new Curve { DisplayName = "@TEXT_Drehmoment", CurveUnit = "N•m", CurvePoints = new Dictionary<double, object> { { 0.25, 1.5 } } };
        var entry = new FileEntry(V2FileHandler.GetTypeFromUI, V2FileHandler.GetNrFromType);
        entry.GetEntryData(IdentifierDefinitions.ID_Curve, curve.CreateClone(), CompressionLevel.Optimal);
        entry.writeTo(bw);
        V2DatasetHandler.WriteDataset(bw, new { Speed = 3 });

        stream.Position = 0;
        var br = new BinaryReader(stream);
        var handler = new V2FileHandler();
        Assert.True(handler.ReadAllKnownEntries(br));
        Assert.Equal("M1", handler.FileInfo.MachineName);
        Assert.Equal("Screw in", handler.ProcessStepdefinitions[1]);
        Assert.Equal(1.5, handler.Curves[0].DisplayCurvePoints[0.25]);
        Assert.IsType<MomentumUnit>(handler.Curves[0].OriginalUnit);

        stream.Position = 0;
        Assert.Contains("\"Speed\": 3", V2DatasetHandler.ReadDatasetInformations(br));
        Assert.Equal(2u, V2ProcessInfoHandler.ReadProcessInformations(br).ProcessType);
    }

    [Fact]
    public void ReadersGiveNullWhenTheEntryIsMissing()
    {
        var stream = new MemoryStream();
        V2ProcessInfoHandler.WriteProcessStepNames(new BinaryWriter(stream), new Dictionary<byte, string>());
        stream.Position = 0;
        Assert.Null(V2ProcessInfoHandler.ReadProcessInformations(new BinaryReader(stream)));
    }
}

using System.Collections.Generic;
using System.IO;
using System.Threading;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using Norlerex.DataExchange.View.Console;
using Norlerex.DataExchange.View.Infrastructure.CompositionRoot;
using Norlerex.DataExchange.View.Infrastructure.Language;
using Norlerex.DataExchange.View.Infrastructure.Model;
using Norlerex.DataExchange.View.Logic;
using Norlerex.FFS;
using Norlerex.FFS.Chart;
using Xunit;

public class ConsoleConversionTests
{
    private readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    private string WriteAdfsFile(string name)
    {
        Directory.CreateDirectory(Folder);
        string path = Path.Combine(Folder, name);
        using (var bw = new BinaryWriter(File.Create(path)))
        {
            V2ProcessInfoHandler.WriteProcessInformations(bw, new iADFSFileInfo { MachineName = "M1" });
            var curve = new Curve { DisplayName = "@TEXT_Drehmoment", CurvePoints = new Dictionary<double, object> { { 0.25, 1.5 } } };
            var entry = new FileEntry(V2FileHandler.GetTypeFromUI, V2FileHandler.GetNrFromType);
            entry.GetEntryData(IdentifierDefinitions.ID_Curve, curve.CreateClone(), System.IO.Compression.CompressionLevel.Optimal);
            entry.writeTo(bw);
        }
        return path;
    }

    [Fact]
    public void ConsoleRefusesMissingInputAndMissingLicence()
    {
        string input = WriteAdfsFile("a.dfe");
        string outputDir = Path.Combine(Folder, "out");
        // not disposed: disposing a container disposes the licence store's lock, which all stores share
        var resolver = new DependencyResolver();
        Assert.Equal(ExitCodes.LicenceInvalid, resolver.Resolve<ConsoleApp>().ConvertWithParams(new[] { "output=csv", "outputdir=" + outputDir }));
        Assert.Equal(ExitCodes.LicenceInvalid, resolver.Resolve<ConsoleApp>().ConvertWithParams(new[] { "input=" + input, "output=csv", "outputdir=" + outputDir }));
        Assert.False(Directory.Exists(outputDir));
    }

    [Fact]
    public void FilesAreConvertedToCsvBehindTheLicenceCheck()
    {
        string outputDir = Path.Combine(Folder, "out");
        var resolver = new DependencyResolver();
        var parameters = resolver.Resolve<GlobalInputParameters>();
        parameters.FilesToConvert.Add(new FileToConvert(WriteAdfsFile("a.dfe")));
        parameters.FilesToConvert.Add(new FileToConvert(WriteAdfsFile("b.txt")));
        parameters.SelectedOutputFormat = new OutputFormatsLanguageEntry("", "csv");
        parameters.OutputDirectory = outputDir;
        parameters.SaveMetadata = true;

        resolver.Resolve<IConvertAllFiles>().Convert(new CancellationTokenSource());

        Assert.Equal(ConversionResult.Ok, parameters.FilesToConvert[0].ConversionResult);
        Assert.Equal(ConversionResult.Error, parameters.FilesToConvert[1].ConversionResult);
        string[] lines = File.ReadAllLines(Path.Combine(outputDir, "a.csv"));
        Assert.Contains("MachineName;M1", lines);
        Assert.Contains("Torque;0.25;1.5", lines);

        // an existing result is kept unless overwriting is on
        var again = new FileToConvert(parameters.FilesToConvert[0].FilePath);
        resolver.Resolve<AdfsFileConverter>().Convert(again);
        Assert.Equal(ConversionResult.Error, again.ConversionResult);
    }
}

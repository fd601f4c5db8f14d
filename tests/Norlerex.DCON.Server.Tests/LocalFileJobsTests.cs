using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ClosedXML.Excel;
using Norlerex.Common;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelFind;
using Norlerex.DCON.Common.LocalPlugins.Structs.ExcelReadWrite;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileCopying;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileInformations;
using Norlerex.DCON.Common.LocalPlugins.Structs.PdfSignature;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    /// <summary>The file and Excel jobs of the local device (slot 0), as ADS requests of a PLC.</summary>
    [Collection("Server")]
    public class LocalFileJobsTests : IDisposable
    {
        private readonly ServerFixture Fixture;
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "dcon-" + Guid.NewGuid().ToString("N"));

        public LocalFileJobsTests(ServerFixture fixture)
        {
            Fixture = fixture;
            Directory.CreateDirectory(Folder);
        }

        public void Dispose() => Directory.Delete(Folder, true);

        private static uint Code(AdsErrorCode error) => (uint)error;

        private AdsClient Plc() => new AdsClient(Fixture.RouterPort, ServerFixture.AmsPort);

        private string NewWorkbook()
        {
            var path = Path.Combine(Folder, "parts.xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("Data");
                sheet.Cell("A1").Value = "serial";
                sheet.Cell("A2").Value = "SN-1";
                sheet.Cell("A3").Value = "SN-2";
                sheet.Cell("B3").Value = "ok";
                workbook.AddWorksheet("Other");
                workbook.SaveAs(path);
            }

            return path;
        }

        private static ExcelReadWritePayload Cell(string path, string column, int row, ExcelReadWriteDataType type) =>
            new ExcelReadWritePayload { Path = path, Sheet = "Data", Column = column, Row = row, ValueType = type };

        [Fact]
        public void Excel_WriteThenReadThenFind_OnTheTestsWorkbook()
        {
            var path = NewWorkbook();
            using (var plc = Plc())
            {
                var write = Cell(path, "C", 3, ExcelReadWriteDataType.Integer);
                write.IntegerData = 42;
                Assert.Equal(Code(AdsErrorCode.NoError), plc.ReadWrite(0x10040, 1, 270, ByteFunctions.ToByteArray(write)).Result);

                var (result, data) = plc.ReadWrite(0x10040, 0, 270, ByteFunctions.ToByteArray(Cell(path, "C", 3, ExcelReadWriteDataType.Integer)));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var read = ByteFunctions.ToStructure<ExcelReadWriteResult>(data);
                Assert.Equal(ExcelReadWriteDataType.Integer, read.ValueType);
                Assert.Equal(42, read.IntegerData);

                var find = new ExcelFindCommandPayload { Path = path, Sheet = "Data", Separator = ";", SearchString = "SN-2", SearchRange = "A1:A10", ReturnColumns = "A:C", ReturnArrayLength = 10 };
                (result, data) = plc.ReadWrite(0x10040, 2, 3000, ByteFunctions.ToByteArray(find));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var found = ByteFunctions.ToStructure<ExcelFindResultPayload10>(data);
                Assert.Equal("A3", found.FoundCellName);
                Assert.Equal(new[] { "SN-2", "ok" }, found.Cells.Take(2).Select(c => c.Data.StringData));
                Assert.Equal((3, 3, 42), (found.Cells[2].Row, found.Cells[2].Column, found.Cells[2].Data.IntegerData));

                find.SearchString = "SN-9";
                Assert.Equal(Code(AdsErrorCode.DeviceSymbolNotFound), plc.ReadWrite(0x10040, 2, 3000, ByteFunctions.ToByteArray(find)).Result);
            }
        }

        [Fact]
        public void Excel_MissingFileSheetOrOffset_IsAnsweredWithItsErrorCode()
        {
            var path = NewWorkbook();
            using (var plc = Plc())
            {
                var missing = ByteFunctions.ToByteArray(Cell(path + ".missing", "A", 1, ExcelReadWriteDataType.String));
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.ReadWrite(0x10040, 0, 270, missing).Result);
                var noSheet = Cell(path, "A", 1, ExcelReadWriteDataType.String);
                noSheet.Sheet = "Nope";
                Assert.Equal(Code(AdsErrorCode.InternalError), plc.ReadWrite(0x10040, 1, 270, ByteFunctions.ToByteArray(noSheet)).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), plc.ReadWrite(0x10040, 5, 270, missing).Result);

                var find = new ExcelFindCommandPayload { Path = path + ".missing", Sheet = "Data", Separator = ";", SearchString = "x", SearchRange = "A1:A2", ReturnColumns = "A:B", ReturnArrayLength = 10 };
                Assert.Equal(Code(AdsErrorCode.DeviceNotFound), plc.ReadWrite(0x10040, 2, 3000, ByteFunctions.ToByteArray(find)).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.Write(0x10040, 0x11, AdsClient.PlcString(path + ".missing")));
            }
        }

        [Fact]
        public void Excel_ExportsASheetToACertifiedPdf()
        {
            var export = new ExcelExportPayload
            {
                SourceFullFileName = NewWorkbook(), TargetDirectory = Folder, TargetFileName = "report.pdf", SheetName = "Data",
                CertFullFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSigner.pfx"), CertPassword = "test",
                Reason = "Approved", Contact = "QA", Location = "Line 1", TimeStampServerUrl = "",
                DocumentInfo = new PdfDocumentInfo { Author = "Line 1", Keywords = "k", Subject = "s", Title = "Parts" }
            };
            using (var plc = Plc())
            {
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x10040, 3, ByteFunctions.ToByteArray(export)));
                var pdf = Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(Folder, "report.pdf")));
                Assert.Contains("/Reason(Approved)", pdf);
                Assert.Contains("/ByteRange", pdf);
                Assert.Contains("/Title(Parts)", pdf);

                export.SourceFullFileName += ".missing";
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.Write(0x10040, 3, ByteFunctions.ToByteArray(export)));
            }
        }

        [Fact]
        public void FileCopyAndMove_Local()
        {
            var source = Path.Combine(Folder, "a.txt");
            File.WriteAllText(source, "part data");
            using (var plc = Plc())
            {
                var copy = new FileCopyMovePayload { Source = source, Target = Path.Combine(Folder, "copy", "b.txt") };
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x913, 0, ByteFunctions.ToByteArray(copy)));
                Assert.Equal("part data", File.ReadAllText(copy.Target));
                Assert.True(File.Exists(source));

                var move = new FileCopyMovePayload { Source = source, Target = Path.Combine(Folder, "c.txt"), DeleteSource = true };
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x913, 0, ByteFunctions.ToByteArray(move)));
                Assert.False(File.Exists(source));
                Assert.Equal("part data", File.ReadAllText(move.Target));

                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.Write(0x913, 0, ByteFunctions.ToByteArray(move)));
            }
        }

        [Fact]
        public void FileCopy_OverHttp_StoresTheDownloadedFile()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var site = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            var path = new StreamReader(stream).ReadLine().Split(' ')[1];
                            var answer = Encoding.ASCII.GetBytes(path == "/missing"
                                ? "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n"
                                : $"HTTP/1.0 200 OK\r\nContent-Length: {7 + path.Length}\r\n\r\nserved {path}");
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            }) { IsBackground = true }.Start();
            try
            {
                using (var plc = Plc())
                {
                    var copy = new FileCopyMovePayload { Source = site + "/program.txt", Target = Path.Combine(Folder, "web", "program.txt") };
                    Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x913, 0, ByteFunctions.ToByteArray(copy)));
                    Assert.Equal("served /program.txt", File.ReadAllText(copy.Target));

                    copy.Source = site + "/missing";
                    Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.Write(0x913, 0, ByteFunctions.ToByteArray(copy)));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void FileInfo_AndSearchAndDelete_InATempFolder()
        {
            var file = Path.Combine(Folder, "one.log");
            File.WriteAllText(file, "12345");
            File.WriteAllText(Path.Combine(Folder, "two.log"), "x");
            File.WriteAllText(Path.Combine(Folder, "keep.txt"), "x");
            using (var plc = Plc())
            {
                var (result, data) = plc.ReadWrite(0x10030, 0, 29, AdsClient.PlcString(file));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var info = ByteFunctions.ToStructure<ST_GetFileInfo>(data);
                Assert.Equal("5", info.FileSize);
                Assert.InRange(info.ModificationDateTime, 1, int.MaxValue);
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.ReadWrite(0x10030, 0, 29, AdsClient.PlcString(file + ".missing")).Result);

                var search = Search(Folder, "*.log");
                (result, data) = plc.ReadWrite(0x10031, 1, 2562, search);
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                Assert.Equal(2, BitConverter.ToInt16(data, 0));
                Assert.Equal(new[] { "one.log", "two.log" }, new[] { Name(data, 0), Name(data, 1) }.OrderBy(n => n));
                Assert.True(File.Exists(file));

                Assert.Equal(Code(AdsErrorCode.NoError), plc.ReadWrite(0x10031, 2, 2562, search).Result);
                Assert.Equal(new[] { "keep.txt" }, Directory.GetFiles(Folder).Select(Path.GetFileName));

                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), plc.ReadWrite(0x10031, 3, 2562, search).Result);
                Assert.Equal(Code(AdsErrorCode.DeviceError), plc.ReadWrite(0x10031, 1, 2562, Search(Folder + "-missing", "*")).Result);
            }
        }

        private static byte[] Search(string path, string pattern)
        {
            var input = new byte[517];
            Encoding.UTF8.GetBytes(path, 0, path.Length, input, 0);
            Encoding.UTF8.GetBytes(pattern, 0, pattern.Length, input, 256);
            BitConverter.GetBytes((uint)(DateTime.Now.AddDays(1) - new DateTime(1970, 1, 1)).TotalSeconds).CopyTo(input, 512);
            return input;
        }

        private static string Name(byte[] result, int index) => Encoding.UTF8.GetString(result, 2 + index * 256, 256).TrimEnd('\0');

        [Fact]
        public void DiskFreeSpace_IsFreeSlashTotalOfTheFoldersDrive()
        {
            using (var plc = Plc())
            {
                var (result, data) = plc.ReadWrite(0x10020, 0, 100, AdsClient.PlcString(Folder));
                Assert.Equal(Code(AdsErrorCode.NoError), result);
                var sizes = Encoding.UTF8.GetString(data).TrimEnd('\0').Split('/').Select(long.Parse).ToArray();
                var drive = new DriveInfo("/");
                Assert.Equal(drive.TotalSize, sizes[1]);
                Assert.InRange(sizes[0], 1, sizes[1]);

                Assert.Equal(Code(AdsErrorCode.DeviceInvalidSize), plc.ReadWrite(0x10020, 0, 3, AdsClient.PlcString(Folder)).Result);
                Assert.Equal(Code(AdsErrorCode.ClientInvalidParameter), plc.ReadWrite(0x10020, 0, 100, AdsClient.PlcString("Q:")).Result);
            }
        }

        [Fact]
        public void FfsGraphFile_IsWritten_AndConvertedToCsvByBin2Csv()
        {
            var graph = Path.Combine(Folder, "graphs", "curve.ffs");
            var log = Path.Combine(Folder, "bin2csv.log");
            Environment.SetEnvironmentVariable("BIN2CSV_LOG", log);
            // bin2csv.exe lies beside the server: the test's output folder, which xunit may shadow-copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin2csv.exe"), Path.Combine(Tools.ApplicationPath, "bin2csv.exe"), true);
            var request = new byte[255 + 4];
            Encoding.ASCII.GetBytes(graph).CopyTo(request, 0);
            new byte[] { 1, 2, 3, 4 }.CopyTo(request, 255);
            using (var plc = Plc())
            {
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x912, 0, request));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(graph));

                // Offset 2 keeps the binary file beside the CSV, offset 1 removes it.
                var csv = Path.ChangeExtension(graph, ".csv");
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x912, 2, request));
                Assert.Equal($"bin2csv {graph} {csv} 0", File.ReadAllText(log).Trim());
                Assert.Equal("1,2,3,4", File.ReadAllText(csv).Trim());
                Assert.True(File.Exists(graph));
                File.Delete(csv);
                Assert.Equal(Code(AdsErrorCode.NoError), plc.Write(0x912, 1, request));
                Assert.True(File.Exists(csv));
                Assert.False(File.Exists(graph));

                Assert.Equal(Code(AdsErrorCode.DeviceInvalidOffset), plc.Write(0x912, 7, request));
            }
        }

        [Fact]
        public void PrintFile_MissingFile_IsAnsweredSymbolNotFound()
        {
            using (var plc = Plc())
            {
                Assert.Equal(Code(AdsErrorCode.DeviceSymbolNotFound), plc.Write(0x914, 0, AdsClient.PlcString(Path.Combine(Folder, "none.pdf"))));
                Assert.Equal(Code(AdsErrorCode.DeviceInvalidData), plc.Write(0x914, 0, AdsClient.PlcString("")));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Configuration.Persistence;
using Norlerex.Core.Base.DataAccess.Excel.Crosscutting.Logging.ExcelLog;
using Norlerex.Core.Base.DataAccess.Excel.Read;
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.Core.Base.Utilitites.Attributes;
using Xunit;

namespace Norlerex.Core.Base.DataAccess.Excel.Tests
{
    public class Screw
    {
        [Order("Name", 0)] public string Name { get; set; }
        [Order("Count", 1)] public int Count { get; set; }
        [Order("Torque", 2)] public decimal Torque { get; set; }
        [Order("Checked", 3)] public bool Checked { get; set; }
        [Order("Checked at", 4)] public DateTime CheckedAt { get; set; }
    }

    public class ExcelReadWriteTests
    {
        private static MemoryStream Write(List<Screw> screws)
        {
            var stream = new MemoryStream();
            using var writer = new ExcelWriter(stream);
            writer.AddWorkSheet("Screws", screws);
            writer.Save();
            return stream;
        }

        [Fact]
        public void Pocos_written_to_a_sheet_are_read_back()
        {
            var screws = new List<Screw> { new Screw { Name = "M4", Count = 3, Torque = 2.5m, Checked = true, CheckedAt = new DateTime(2026, 3, 14, 10, 30, 15) }, new Screw { Name = "M6", Count = 7, Torque = 9m } };

            using var reader = new ExcelReader(Write(screws));
            var read = reader.Read<Screw>("Screws");

            Assert.True(reader.HasWorkSheet("Screws"));
            Assert.Equal(new[] { "M4|3|2.5|True|2026-03-14T10:30:15", "M6|7|9|False|0001-01-01T00:00:00" }, read.Select(s => $"{s.Name}|{s.Count}|{s.Torque}|{s.Checked}|{s.CheckedAt:s}"));
        }

        [Fact]
        public void A_cell_that_does_not_convert_is_reported_with_its_excel_row_and_column()
        {
            using var workbook = new ExcelWorkBook(Write(new List<Screw> { new Screw { Name = "M4", Count = 1 }, new Screw { Name = "M5", Count = 2 } }));
            workbook.Sheets.GetWorkSheet("Screws").Cells[2, 1].Value = "many";
            using var reader = new ExcelReader(workbook.SaveToStream());

            var error = Assert.Throws<ReadException>(() => reader.Read<Screw>());

            Assert.Contains("Excel Zeilen Nr. 3, Excel Spalten Nr. 2", error.Message);
        }

        [Fact]
        public void A_blank_row_ends_the_read()
        {
            using var workbook = new ExcelWorkBook(Write(new List<Screw> { new Screw { Name = "M4" }, new Screw { Name = "M5" }, new Screw { Name = "M6" } }));
            var sheet = workbook.Sheets.GetWorkSheet("Screws");
            foreach (var cell in sheet.Rows[2].Cells) cell.Value = null;
            using var reader = new ExcelReader(workbook.SaveToStream());

            Assert.Equal(new[] { "M4" }, reader.Read<Screw>().Select(s => s.Name));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Columns_are_fitted_to_their_content_only_when_the_layout_is_optimized(bool optimize)
        {
            var stream = new MemoryStream();
            using (var writer = new ExcelWriter(stream) { ShouldOptimizeLayout = optimize })
            {
                writer.AddWorkSheet("Screws", new List<Screw> { new Screw { Name = "A rather long screw name for column A" } });
                writer.Save();
            }

            using var workbook = new ExcelWorkBook(stream);
            var sheet = workbook.Sheets.GetWorkSheet("Screws");
            Assert.Equal(optimize, sheet.GetColumnWidth(0) > 2 * sheet.GetColumnWidth(2));
        }

        [Fact]
        public void Configuration_values_are_kept_in_an_excel_file()
        {
            var folders = NorlerexFolders.UnitTest();
            var service = new DefaultConfigurationService(new ExcelPersistence(folders, "config.xlsx"));
            service.AddOrUpdateValue("Network", "Port", "27000");
            service.Save();

            var reloaded = new DefaultConfigurationService(new ExcelPersistence(folders, "config.xlsx"));

            Assert.Equal("27000", reloaded.GetValue("Port", "none"));
            Assert.Equal("none", reloaded.GetValue("Host", "none"));
        }

        [Fact]
        public void Logged_exceptions_are_appended_to_the_error_log_below_its_header()
        {
            var folders = NorlerexFolders.UnitTest();
            using (var writer = new ExcelLogFileWriter(folders, "ErrorLog.xlsx"))
            {
                var logging = new ExcelLoggingService(writer);
                logging.AddException(new InvalidOperationException("outer", new TimeoutException("inner")), "test");
                logging.AddNotification("Start", "started", "a", "b");
            }

            using var log = new ExcelWorkBook(folders.GetFullPathFor("ErrorLog.xlsx"));
            var exceptions = log.Sheets.GetWorkSheet("Exception");
            Assert.Equal("ExceptionId", exceptions.Cells[0, 0].StringValue);
            Assert.Equal("inner", exceptions.Cells[1, 5].StringValue);
            Assert.Equal("outer", exceptions.Cells[2, 5].StringValue);
            Assert.Equal(exceptions.Cells[2, 0].StringValue, exceptions.Cells[1, 1].StringValue);
            Assert.Equal("HardError", exceptions.Cells[2, 3].StringValue);
            Assert.Equal("a b ", log.Sheets.GetWorkSheet("Notification").Cells[1, 3].StringValue);
        }
    }
}

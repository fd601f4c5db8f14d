using System;
using System.Linq;
using System.Text;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;
using Norlerex.Core.Internationalisation;
using Norlerex.Core.Internationalisation.Enums;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.Core.Internationalisation.Units;
using Xunit;

namespace Norlerex.Core.Internationalisation.Tests;

public class TranslationTests
{
    [Fact]
    public void TranslatesAKeyAndSwitchesLanguage()
    {
        using var service = new DefaultTranslationService(LanguageLoadOptions.OnlyFileSystem, () => new AssemblyDefinitions().Translations);

        Assert.Equal(new[] { "en", "de" }, service.SupportedLanguages.Select(l => l.TwoLetterIsoCode));
        service.ChangeLanguage("de");
        Assert.Equal("Newtonmeter", service.Translate("Text_NewtonMeter"));
        service.ChangeLanguage("en");
        Assert.Equal("Newton metre", service.Translate("Text_NewtonMeter"));
        Assert.Equal("en", service.CurrentLanguage);
    }

    private static byte[] Csv(string text) => Encoding.UTF8.GetBytes(text);

    [Fact]
    public void FallsBackReferencesAndFormatsParameters()
    {
        var main = Csv("Id,Name,English,Deutsch\n,,en,de\n1,Text_Save,Save,Speichern\n2,Text_Only,Only English,\n3,Text_Ask,@Text_Save {0}?,@Text_Save {0}?\n");
        var supporting = Csv("Id,Name,English,Deutsch\n,,en,de\n1,Text_Save,Other,Anders\n2,Text_Extra,Extra,Zusatz\n");
        using var service = new DefaultTranslationService(LanguageLoadOptions.Csv, () => main, () => supporting);

        Assert.Throws<ForgotToCallChangeLanguageException>(() => service.Translate("Text_Save"));
        service.ChangeLanguage("de");

        Assert.Equal("Speichern", service.Translate("TEXT_SAVE"));      // first file wins, case ignored
        Assert.Equal("Zusatz", service.Translate("Text_Extra"));        // supporting file adds keys
        Assert.Equal("Only English", service.Translate("Text_Only"));  // empty cell falls back to English
        Assert.Equal("Text_Unknown", service.Translate("Text_Unknown"));
        Assert.Equal("Speichern 1,5?", service.Translate("Text_Ask", 1.5m));
        Assert.Equal("EnumUnitTypeTorque", new EnumTranslator(service).Translate(UnitType.Torque));
    }

    [Fact]
    public void ReadsTheTranslationsSheetOfAWorkbook()
    {
        using var workbook = new ExcelWorkBook();
        workbook.Sheets.AddSheet("Other").Cells[0, 0].StringValue = "ignored";
        var sheet = workbook.Sheets.AddSheet("Translations");
        string[][] cells = { new[] { "Id", "Name", "English", "Deutsch" }, new[] { "", "", "en", "de" }, new[] { "1", "Text_Save", "Save", "Speichern" } };
        for (var r = 0; r < cells.Length; r++)
            for (var c = 0; c < 4; c++)
                sheet.Cells[r, c].StringValue = cells[r][c];
        var bytes = workbook.SaveToStream().ToArray();

        using var service = new DefaultTranslationService(LanguageLoadOptions.Excel, () => bytes);
        service.ChangeLanguage("de");

        Assert.Equal("Speichern", service.Translate("Text_Save"));
    }
}

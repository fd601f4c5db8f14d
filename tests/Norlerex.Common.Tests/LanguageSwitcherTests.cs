using System.IO;
using Norlerex.UI.Language;
using Xunit;

namespace Norlerex.Common.Tests
{
    public class LanguageSwitcherTests
    {
        [Fact]
        public void Translate_ReadsTheTableFromDisk_AndFallsBackToEnglish()
        {
            var file = Path.Combine(Path.GetTempPath(), "Norlerex.Common.Tests.Language.csv");
            File.WriteAllText(file, "Nr,Key,English,Deutsch\nid,key,en,de\n1,Hello,Hello,Hallo\n2,OnlyEn,Only English,\n");
            LanguageSettings.LanguageFile = file;
            LanguageSettings.Separator = ',';
            LanguageSettings.LoadFromDisk = true;
            LanguageSettings.Language = "de";

            Assert.Equal("Hallo", LanguageSwitcher.Translate("Hello"));
            Assert.Equal("Only English", LanguageSwitcher.Translate("@OnlyEn"));
            Assert.Equal("*Missing", LanguageSwitcher.Translate("Missing"));
        }
    }
}

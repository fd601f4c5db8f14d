using System;
using System.Collections.Generic;
using Norlerex.Core.Base.DataAccess.Excel.Read;
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.License.Core.Services.Persistence.Default;
using Norlerex.License.Core.Services.Persistence.Default.Model;
using Norlerex.License.Model;
using Xunit;

namespace Norlerex.License.Core.Tests
{
    public class LicencePersistenceTests
    {
        private static AppLicence NewLicence(int id, string requestKey) =>
            new(new AppFeature(id, "Feature" + id, "1000" + id), new AppLicenceKeys { RequestKey = requestKey })
            {
                FirstUsage = new DateTime(2026, 1, 2)
            };

        [Fact]
        public void StoredLicenceIsReadBackAndUpdatedInPlace()
        {
            DefaultPersistence persistence = new(NorlerexFolders.UnitTest());
            persistence.AddOrUpdate(NewLicence(3, "REQUEST-A"));
            persistence.AddOrUpdate(NewLicence(4, "REQUEST-B"));
            persistence.AddOrUpdate(NewLicence(3, "REQUEST-C"));

            AppLicence read = persistence.FindOrDefault(new AppFeature(3, null, null));
            Assert.Equal("REQUEST-C", read.LicenceKeys.RequestKey);
            Assert.Equal(new DateTime(2026, 1, 2), read.FirstUsage);
            Assert.False(read.WasManipulated);
            Assert.Single(persistence.FindByLicenceFeatureName("FEATURE3"));
            Assert.Null(persistence.FindOrDefault(new AppFeature(5, null, null)));
        }

        [Fact]
        public void ChangedRowMakesEveryReadFail()
        {
            NorlerexFolders folders = NorlerexFolders.UnitTest();
            DefaultPersistence persistence = new(folders);
            persistence.AddOrUpdate(NewLicence(3, "REQUEST-A"));

            string file = folders.GetFullPathFor("Product.dat");
            List<ExcelLicence> rows;
            using (ExcelReader reader = new(file))
            {
                rows = reader.Read<ExcelLicence>("Licences");
            }

            rows[0].FirstUsage = new DateTime(2030, 1, 2);
            System.IO.File.Delete(file);
            using (ExcelWriter writer = new(file))
            {
                writer.AddWorkSheet("Licences", rows);
                writer.Save();
            }

            Exception ex = Assert.Throws<Exception>(() => persistence.FindOrDefault(new AppFeature(3, null, null)));
            Assert.Contains("manipulated", ex.Message);
            Assert.Throws<Exception>(() => persistence.AddOrUpdate(NewLicence(4, "REQUEST-B")));
        }
    }
}

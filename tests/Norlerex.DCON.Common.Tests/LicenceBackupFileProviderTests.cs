using System;
using System.IO;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Xunit;

namespace Norlerex.DCON.Common.Tests
{
    public class LicenceBackupFileProviderTests
    {
        [Fact]
        public void TryRecoverProductDatFile_RestoresTheLastBackedUpStore()
        {
            var system = NorlerexFolders.Temp("DCON.Tests.System." + Guid.NewGuid());
            var user = NorlerexFolders.Temp("DCON.Tests.User." + Guid.NewGuid());
            var productDat = system.GetFullPathFor("Product.dat");
            File.WriteAllText(productDat, "good");
            var provider = new LicenceBackupFileProvider(system, user);

            provider.CreateBackupOfDatFile();
            File.WriteAllText(productDat, "broken");
            provider.TryRecoverProductDatFile();

            Assert.Equal("good", File.ReadAllText(productDat));
            Assert.False(File.Exists(user.GetFullPathFor("Product.dat")));
        }
    }
}

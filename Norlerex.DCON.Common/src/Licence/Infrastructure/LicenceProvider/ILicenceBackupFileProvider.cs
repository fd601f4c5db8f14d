namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public interface ILicenceBackupFileProvider
    {
        void CreateBackupOfDatFile();
        void TryRecoverProductDatFile();
    }
}

/*
 * Declares listing all barcode entries, fetching or deleting one by its string id, and a
 * create-or-update that takes a full entry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;

namespace Norlerex.Pks.Services.Hardware.Settings.Barcode
{
    public interface IBarCodeService
    {
        Task<IEnumerable<BarCodeEntry>> All();
        Task<BarCodeEntry> Get(string barcodeId);
        Task Delete(string barcodeId);
        Task CreateOrUpdate(BarCodeEntry barCodeEntry);
    }
}

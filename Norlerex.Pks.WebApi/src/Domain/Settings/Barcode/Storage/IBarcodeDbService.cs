/*
 * Declares storage for barcode entries: list all or ordered by priority, get by id,
 * create-or-update, delete by id, count, and delete all entries with a given sequence id.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage
{
    public interface IBarcodeDbService
    {
        List<BarCodeEntry> GetAll();
        List<BarCodeEntry> GetByAllOrderByPriority();
        void Delete(int barcodeId);
        void UpdateOrCreate(BarCodeEntry entry);
        BarCodeEntry GetById(int barCodeId);
        int CurrentCount();
        void DeleteAllWithSequenceId(int sequenceId);
    }
}

/*
 * Stores barcode entries and their character-position recipes with raw SQL through IDataAccess;
 * last_insert_rowid shows a SQLite database. Each read that returns whole entries runs one extra
 * query per entry to attach its recipes. UpdateOrCreate writes the entry row first and then
 * rewrites the recipe rows under its id. The delete methods target the entry table, either by id
 * or by ShouldUseSequenceId value.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Barcode.Model;
using Norlerex.Pks.WebApi.Domain.Internal.AvailableLanguages.Storage;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage
{
    public sealed class BarCodeDbService : IBarcodeDbService
    {
        private readonly IDataAccess _dataAccess;

        public BarCodeDbService(IDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        public List<BarCodeEntry> GetAll()
        {
            // Every loaded row must have a BarcodeId, since .Value on a null id throws; recipes
            // are then fetched with one query per entry.
            var entries = _dataAccess.ToList<BarCodeEntry>("Select * from BarcodeEntrys order by BarcodeId");
            foreach (var barCodeEntry in entries) 
            {
                barCodeEntry.Recipes = GetRecipes(barCodeEntry.BarcodeId.Value);
            }

            return entries;
        }

        public List<BarCodeEntry> GetByAllOrderByPriority()
        {
            // The lowest Priority comes first and ties go to the highest id; for example,
            // priorities 1, 1, 2 on ids 3, 5, 4 come back as ids 5, 3, 4.
            List<BarCodeEntry> entries = _dataAccess.ToList<BarCodeEntry>("Select * from BarcodeEntrys order by Priority ASC, BarcodeId DESC");
            foreach (var barCodeEntry in entries)
            {
                barCodeEntry.Recipes = GetRecipes(barCodeEntry.BarcodeId.Value);
            }

            return entries;
        } 

        public void Delete(int barcodeId)
        {
            _dataAccess.Execute("DELETE from BarCodeEntrys where BarcodeId = @barcodeId", new
            {
                barcodeId
            });
        }

        /// <summary>
        /// Creates or updates the Barcode Entry and rewrites its recipes
        /// </summary>
        public void UpdateOrCreate(BarCodeEntry entry)
        {
            // A null BarcodeId selects the insert path; any value selects the update path.
            if (!entry.BarcodeId.HasValue)
            {
                // The INSERT and last_insert_rowid run as one command, so the id returned belongs
                // to the new row. Writing it back to entry lets the recipe inserts below and the
                // caller use it.
                var id = _dataAccess.FirstOrDefault<int>("INSERT INTO BarCodeEntrys (BarcodeExample, Priority, Description, ShouldUseSequenceId) Values (@BarcodeExample, @Priority, @Description, @ShouldUseSequenceId);select last_insert_rowid();", new
                    {
                        entry.BarcodeExample, entry.Priority, entry.Description, entry.ShouldUseSequenceId
                    });
                entry.BarcodeId = id;
            }
            else
            {
                // The old recipes are deleted before the update so that the loop below can insert
                // the posted set without leaving stale or duplicate positions.
                _dataAccess.Execute(
                    "Delete FROM BarCodeEntryRecipes where BarcodeId = @BarcodeId;" +
                    "UPDATE BarcodeEntrys SET BarcodeExample = @BarcodeExample, Priority = @Priority, Description=@Description, ShouldUseSequenceId=@ShouldUseSequenceId where BarcodeId = @BarcodeId;",
                    new
                    {
                        entry.BarcodeExample, entry.Priority, entry.Description, entry.ShouldUseSequenceId, entry.BarcodeId
                    });
            }

            // Recipes must not be null, because foreach over null throws; an empty list leaves the
            // entry with no recipes.
            foreach (var entryRecipe in entry.Recipes)
            {
                _dataAccess.Execute(
                    "INSERT INTO BarCodeEntryRecipes (BarCodeId, CharacterPosition, ShouldMatchCharacter)  VALUES (@BarcodeId, @CharacterPosition ,@ShouldMatchCharacter)",
                    new
                    {
                        entry.BarcodeId, entryRecipe.CharacterPosition, entryRecipe.ShouldMatchCharacter
                    });
            }
        }

        public BarCodeEntry GetById(int barCodeId)
        {
            BarCodeEntry barCode = _dataAccess.FirstOrDefault<BarCodeEntry>("Select * from BarCodeEntrys where BarcodeId = @barCodeId", new
                {
                    barCodeId
                });

            // A missing row returns null without querying recipes, and the controllers turn this
            // into 404.
            if (barCode == null)
                return null;

            barCode.Recipes = GetRecipes(barCodeId);
            return barCode;
        }

        private List<BarcodeEntryRecipe> GetRecipes(int barCodeId)
        {
            return _dataAccess.ToList<BarcodeEntryRecipe>("Select * from BarcodeEntryRecipes where BarcodeId = @barCodeId", new
            {
                barCodeId
            });
        }

        public int CurrentCount()
        {
            // COUNT(*) always yields exactly one row, so FirstOrDefault returns the count, which
            // is 0 for an empty table.
            return _dataAccess.FirstOrDefault<int>("Select COUNT(*) from BarCodeEntrys");
        }

        public void DeleteAllWithSequenceId(int sequenceId)
        {
            // This matches rows whose ShouldUseSequenceId column equals the given number.
            _dataAccess.Execute("DELETE from BarCodeEntrys where ShouldUseSequenceId = @sequenceId", new
            {
                sequenceId
            });
        }
    }
}

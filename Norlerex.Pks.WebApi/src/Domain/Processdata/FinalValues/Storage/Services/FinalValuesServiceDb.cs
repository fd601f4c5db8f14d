/*
 * Stores final value records in the FinalValues table of a SQLite database and reads them back as
 * CSV text. Each row holds a date, a status and a CSV fragment in FileContent, and every read that
 * returns content puts the fixed CsvHeader line in front of it. Insert limits the table to
 * MaximumMessagesInDatabase rows by deleting the lowest id once the count reaches that limit. The
 * count is loaded with COUNT(*) on the first Insert, then tracked in memory by Insert and Delete.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage.Services
{
    public class FinalValuesServiceDb : IFinalValuesServiceDb
    {
        private readonly IDataAccess DataAccess;
        private const int MaximumMessagesInDatabase = 10000;
        /// <summary>
        /// Null until the first Insert loads it. After that it changes only through this instance,
        /// so rows written or removed elsewhere are not reflected.
        /// </summary>
        private int? CountInDabase;

        private const string CsvHeader =
            "SequenceId,Date,Step,Status,Serialnumber,AstResultCode,Time,Torque1,Angle1,Torque2,Angle2,Torque3,Angle3,TorqueNok,AngleNok";

        public FinalValuesServiceDb(IDataAccess dataAccess)
        {
            DataAccess = dataAccess;
        }

        public List<FinalValuesDb> GetFinalValues()
        {
            var selectQuery = "Select Id, Date, Status from FinalValues order by Date DESC;";
            return DataAccess.ToList<FinalValuesDb>(selectQuery);
        }

        public string GetContentForAllItems()
        {
            var sb = new StringBuilder();
            sb.AppendLine(CsvHeader);
            // Fragments are joined with Append, not AppendLine, so each stored FileContent must
            // end with its own line break for rows to stay separate.
            var contents = DataAccess.ToList<string>("Select FileContent from FinalValues");
            foreach (var content in contents) sb.Append(content);

            return sb.ToString();
        }

        public string GetContentForId(int finalValuesId)
        {
            var selectQuery = "Select FileContent from FinalValues where Id = @finalValuesId";
            var content = DataAccess.FirstOrDefault<string>(selectQuery, new {finalValuesId});
            // If no row matches, the concatenation treats the missing content as empty and the
            // result is just the header and a newline.
            return CsvHeader + Environment.NewLine + content;
        }

        public string GetLatest()
        {
            // Picks the row with the highest id, not the latest Date that GetFinalValues sorts by.
            var selectQuery = "Select FileContent from FinalValues order by id desc LIMIT 1";
            var content = DataAccess.FirstOrDefault<string>(selectQuery);
            return CsvHeader + Environment.NewLine + content;
        }

        public async Task Insert(FinalValuesDb finalValuesDb)
        {
            if (!CountInDabase.HasValue)
                CountInDabase = DataAccess.FirstOrDefault<int>("Select COUNT(*) from FinalValues");

            // Example: with a cached count of 10000, the row with the lowest id is deleted and the
            // count drops to 9999. The insert below then brings it back to 10000.
            if (CountInDabase.Value >= MaximumMessagesInDatabase)
            {
                DataAccess.Execute(
                    "Delete from FInalValues where ID = (Select MIN(id) from FinalValues)");
                CountInDabase = CountInDabase - 1;
            }

            var insertQuery =
                "Insert into FinalValues (Date, Status, FileContent) " +
                "VALUES(@Date, @Status, @FileContent)";

            DataAccess.Execute(insertQuery,
                new
                {
                    finalValuesDb.Date,
                    finalValuesDb.Status,
                    finalValuesDb.FileContent
                });
            CountInDabase = CountInDabase + 1;
        }

        public void Delete()
        {
            var deleteStatement = "Delete from FinalValues;";
            // Removes the table's AUTOINCREMENT counter entry in SQLite, so new ids start again
            // from 1 after the table is cleared.
            var resetIdCommand = "DELETE FROM SQLITE_SEQUENCE WHERE name='FinalValues';";

            DataAccess.Execute(deleteStatement);
            DataAccess.Execute(resetIdCommand);
            CountInDabase = 0;
        }
    }
}

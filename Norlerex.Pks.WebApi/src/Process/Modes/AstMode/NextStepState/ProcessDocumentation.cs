/*
 * Collects one SingleProcessResult per documented step in the shared ProcessModel. At the end it
 * writes them all as CSV into a FinalValuesDb record marked IO or NIO. AddNewResult must run while
 * IndexOfCurrentStep still points at the finished step, because both the stored position and
 * AstLink's step-type check come from it. Save reads the whole result list, so it belongs after
 * the last AddNewResult for the part.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model;
using Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage;
using Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage.Services;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks;
using NReco.Csv;

namespace Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState
{
    public class ProcessDocumentation : IProcessDocumentation
    {
        readonly IFinalValuesServiceDb FinalValuesServiceDb;
        readonly ProcessModel ProcessModel;
        readonly AstLink AstLink;

        public ProcessDocumentation(IFinalValuesServiceDb finalValuesServiceDb, 
            ProcessModel processModel, 
            AstLink astLink)
        {
            AstLink = astLink;
            FinalValuesServiceDb = finalValuesServiceDb;
            ProcessModel = processModel;
        }

        public async Task AddNewResult(bool wasIo)
        {
            // Positions are stored one-based, so step index 0 becomes position 1. PartWasUnlocked
            // later counts these positions.
            var processModelIndexOfCurrentStepNonZeroBased = ProcessModel.IndexOfCurrentStep + 1;
            var singleProcessResult = new SingleProcessResult
            {
                DateTime = DateTime.Now,
                Position = processModelIndexOfCurrentStepNonZeroBased,
                SequenceIdentifier = ProcessModel.Sequence.SequenceIdentifier.Value,
                WasPositionIO = wasIo
            };
            // Can take a few seconds while an AST device is polled. If it throws, for example
            // NotSupportedException for an unknown device type, the result is not added to the
            // list.
            await AstLink.EnrichMe(singleProcessResult);
            ProcessModel.SingleProcessResults.Add(singleProcessResult);
        }

        public async Task Save()
        {
            // With no results, no record is written.
            if (ProcessModel.SingleProcessResults.Any() == false) return;
            // The status starts from the last result alone. For example, results Not Ok then Ok
            // give IO, unless positions are missing.
            var componentOk = ProcessModel.SingleProcessResults.Last().WasPositionIO;
            if (PartWasUnlocked()) componentOk = false;
            // WriteFileContentToMemoryStream flushes the writer at its end. Without that flush,
            // buffered text would be missing from ToArray and so from FileContent.
            using var memoryStream = new MemoryStream();
            using var textWriter = new StreamWriter(memoryStream);
            WriteFileContentToMemoryStream(textWriter);
            var objectToSave = new FinalValuesDb();
            objectToSave.FileContent = Encoding.UTF8.GetString(memoryStream.ToArray());
            objectToSave.Date = DateTime.Now;
            objectToSave.Status = ComponentStatus.IO;
            if (componentOk) objectToSave.Status = ComponentStatus.IO;
            else objectToSave.Status = ComponentStatus.NIO;
            await FinalValuesServiceDb.Insert(objectToSave);
        }

        /// <summary>
        /// Parses as (count == steps) == false, so it is true when the number of distinct positions
        /// differs from the step count. Example: a five-step sequence with results at 1, 2, 2, 3
        /// has three distinct positions, so the part is saved as NIO. Repeated results for one
        /// position count once.
        /// </summary>
        private bool PartWasUnlocked()
        {
            var count = ProcessModel.SingleProcessResults.Select(c => c.Position).Distinct().Count();
            return count == ProcessModel.Sequence.SequenceSteps.Count == false;
        }

        /// <summary>
        /// Writes one record per result: sequence identifier, invariant-culture timestamp,
        /// position, Ok or Not Ok, and the part's barcode. The ten AST fields follow only when
        /// HasAstResult is set, so a record has either five or fifteen fields.
        /// </summary>
        private void WriteFileContentToMemoryStream(TextWriter textWriter)
        {
            var csvWriter = new CsvWriter(textWriter);

            foreach (var singleProcessResult in ProcessModel.SingleProcessResults)
            {
                csvWriter.WriteField(singleProcessResult.SequenceIdentifier.ToString());
                csvWriter.WriteField(singleProcessResult.DateTime.ToString(CultureInfo.InvariantCulture));
                csvWriter.WriteField(singleProcessResult.Position.ToString());
                if (singleProcessResult.WasPositionIO)
                    csvWriter.WriteField("Ok");
                else
                    csvWriter.WriteField("Not Ok");
                csvWriter.WriteField(ProcessModel.BarcodeOfPart);
                if (singleProcessResult.HasAstResult)
                {
                    csvWriter.WriteField(singleProcessResult.AstResult.AstResultCode);
                    csvWriter.WriteField(singleProcessResult.AstResult.ProcessTime);
                    csvWriter.WriteField(singleProcessResult.AstResult.Torque1);
                    csvWriter.WriteField(singleProcessResult.AstResult.Angle1);
                    csvWriter.WriteField(singleProcessResult.AstResult.Torque2);
                    csvWriter.WriteField(singleProcessResult.AstResult.Angle2);
                    csvWriter.WriteField(singleProcessResult.AstResult.Torque3);
                    csvWriter.WriteField(singleProcessResult.AstResult.Angle3);
                    csvWriter.WriteField(singleProcessResult.AstResult.TorqueNok);
                    csvWriter.WriteField(singleProcessResult.AstResult.AngleNok);
                }
                csvWriter.NextRecord();
            }
            textWriter.Flush();
        }

        
    }
}

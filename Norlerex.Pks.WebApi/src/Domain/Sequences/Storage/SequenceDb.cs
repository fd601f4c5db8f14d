/*
 * Maps a Sequence to a Sequences table row and back. A few values are kept as plain columns for
 * querying, while the whole object is stored as MessagePack bytes in SequenceObjectAsJon.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using MessagePack;

namespace Norlerex.Pks.WebApi.Domain.Sequences.Storage
{
    public sealed class SequenceDb
    {
        public int SequenceIdentifier { get; set; }
        public int? SequenceNumber { get; set; }
        public string ProductName { get; set; }
        public OperatingMode SequenceIsValidForOperationMode { get; set; }
        public byte[] SequenceObjectAsJon { get; set; }

        public Sequence ToViewModel()
        {
            // The identifier comes from the row's column and overrides whatever the bytes held.
            var sequence = MessagePackSerializer.Deserialize <Sequence>(SequenceObjectAsJon);
            sequence.SequenceIdentifier = SequenceIdentifier;

            return sequence;
        }

        public static SequenceDb ToDatabase(Sequence viewModel)
        {
            SequenceDb sequenceDb = new SequenceDb();
            // Without an identifier the property stays 0.
            if (viewModel.SequenceIdentifier != null)
                sequenceDb.SequenceIdentifier = viewModel.SequenceIdentifier.Value;

            sequenceDb.SequenceNumber = viewModel.SequenceNumber;
            sequenceDb.ProductName = viewModel.ProductName;
            sequenceDb.SequenceIsValidForOperationMode = viewModel.SequenceIsValidForOperationMode;
            // Serialized before the steps are cleared below, so the stored bytes still include the
            // steps.
            sequenceDb.SequenceObjectAsJon = MessagePackSerializer.Serialize(viewModel);

            // Empties the steps on the passed object itself, so the caller's Sequence no longer
            // has them after this call.
            viewModel.SequenceSteps =  new List<ISequenceStep>();
            return sequenceDb;
        }
    }
}

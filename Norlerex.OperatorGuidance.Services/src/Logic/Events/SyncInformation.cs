/*
 * Holds the progress of a byte transfer together with its completion and error state.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
    public class SyncInformation
    {
        public double Percentage
        {
            get
            {
                // This is a fraction, not a percentage: 250 of 1000 bytes gives 0.25. A zero total
                // gives NaN or infinity under double division.
                return (double)BytesAlreadyTransfered / TotalBytesToTransfer;
            }
        }

        public long TotalBytesToTransfer
        {
            get;set;
        }

        public long BytesAlreadyTransfered
        {
            get;
            set;
        }

        public bool SyncFinished
        {
            get;set;
        }

        public bool SyncError
        {
            get;set;
        }

        public string SyncErrorFilePath
        {
            get;set;
        }
    }
}

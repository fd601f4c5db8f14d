using System;
using System.Threading.Tasks;

namespace Norlerex.DrariNo.Integration.Payload
{
    /// <summary>
    /// Unpacks the program's payload into a folder and reports when it starts and stops working.
    /// </summary>
    public interface IExtractAlgorithm
    {
        void SetProgressFunction(Action<bool> reportProgressFunction);

        Task<bool> ExtractPayload(string targetDirectory);
    }
}

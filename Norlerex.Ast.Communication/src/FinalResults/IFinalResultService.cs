/*
 * Contract that returns final results in the domain screwdriving model for a device address,
 * either with no date bound or with a dateFrom argument, and with cancellation.
 */
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.FinalResults
{
    public interface IFinalResultService
    {
        Task<List<FinalResult>> GetAsync(string address, CancellationToken cancellationToken);
        Task<List<FinalResult>> GetAsyncFromDate(string address, DateTime dateFrom, CancellationToken cancellationToken);
    }
}

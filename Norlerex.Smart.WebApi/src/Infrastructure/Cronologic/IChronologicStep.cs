/*
 * A timed step: it decides from the last and current times whether to run, then executes.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Cronologic;

public interface IChronologicStep
{
    Task Execute();
    
    Task<bool> ShouldExecute(DateTime? lastExecution, DateTime currentDateTime);
}

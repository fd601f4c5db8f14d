/*
 * Storage contract that reads and saves the procedure security record as a whole.
 */
namespace Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Services;

public interface IProcedureSecurityServiceDb
{
    ProcedureSecurityDb GetProcedureSecurity();
    void SaveProcedureSecurity(ProcedureSecurityDb procedureSecurityDb);
}

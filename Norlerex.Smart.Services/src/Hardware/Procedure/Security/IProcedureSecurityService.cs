/*
 * Contract to read the procedure security object and to save one back as a whole, rather than
 * field by field.
 */
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

namespace Norlerex.Smart.Services.Hardware.Procedure.Security;

public interface IProcedureSecurityService
{
    Task<ProcedureSecurity> GetProcedureSecurity();
    Task SaveProcedureSecurity(ProcedureSecurity procedureSecurity);
}

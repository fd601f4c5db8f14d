/*
 * Names the six kinds of audit modal a page can open.
 */
namespace Norlerex.Smart.Website.Areas.Infrastructure.Audit
{
	public enum AuditModalTypes
	{
		SecuritySettings,
		UserSettings,
		GeneralSettings,
		Industry40,
    ProcedureSettings,
    ProcedureSecurity
	}
}

/*
 * Passes the GeneralSetting properties DeviceName, SystemLanguage and LoggingSetting to
 * IAuditCreation as the audited fields when RegisterAudits is called.
 */
using System.Linq.Expressions;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;

namespace Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Configuration;

public sealed class GeneralSettingsAudit : IAuditProfile
{
	private readonly IAuditCreation AuditConfiguration;

	public GeneralSettingsAudit(IAuditCreation auditConfiguration)
	{
		AuditConfiguration = auditConfiguration;
	}

	public void RegisterAudits()
	{
		AuditConfiguration.CreateAudit(GetAuditExpressions());
	}

	/// <summary>
	/// Expression trees carry the selected member, so they can be inspected and not only invoked.
	/// </summary>
	private static List<Expression<Func<GeneralSetting, object>>> GetAuditExpressions()
	{
		return new List<Expression<Func<GeneralSetting, object>>>
		{
			g => g.DeviceName,
			g => g.SystemLanguage,
			g => g.LoggingSetting
		};
	}
}

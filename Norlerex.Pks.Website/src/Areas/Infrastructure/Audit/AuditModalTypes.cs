namespace Norlerex.Pks.Website.Areas.Infrastructure.Audit
{
	public enum AuditModalTypes
	{
		SecuritySettings,
		UserSettings,
		GeneralSettings,
		DateTimeSettings,
		MqttSettings,
		WebhookSettings,
		NetworkSettings,
		SequenceSettings,
		Sequences,
		Barcode,
		AstSettings
	}
}

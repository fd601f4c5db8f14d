/*
 * Outcome states of a conversion; Pending, as zero, is the default value.
 */
namespace Norlerex.DataExchange.View.Infrastructure.Model
{
	public enum ConversionResult
	{
		Pending,
		Ok,
		Error
	}
}

/*
 * Declares a source for the current date and time, read through one property.
 */
namespace Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;

public interface IDateTimeProvider
{
    public DateTime CurrentDateTime { get; }
}

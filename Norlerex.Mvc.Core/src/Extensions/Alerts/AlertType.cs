/*
 * Lists alert kinds; None is first, so it is the default value.
 */
namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    public enum AlertType
    {
        None,
        Information,
        Success,
        Error, 
    }
}

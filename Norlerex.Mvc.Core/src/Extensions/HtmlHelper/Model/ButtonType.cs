/*
 * Lists button styles; Primary is first, so it is the default value.
 */
namespace Norlerex.Mvc.Core.Extensions.HtmlHelper.Model
{
    public enum ButtonType
    {
        Primary,
        Secondary,
        Success,
        Danger,
        Warning,
        Info,
        Light,
        Dark,
        Link,
    }
}

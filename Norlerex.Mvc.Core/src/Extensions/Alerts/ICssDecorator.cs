/*
 * Exposes a read-only CSS class name supplied by the implementing type.
 */
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Mvc.Core.Extensions.Alerts
{
    public interface ICssDecorator
    {
        #region Properties 
        
        string CssClass { get; }
        
        #endregion Properties
    }
}

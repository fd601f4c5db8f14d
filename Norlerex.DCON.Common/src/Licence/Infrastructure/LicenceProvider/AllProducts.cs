/*
 * Holds the static, shared list of products that callers walk to check licences; it contains only
 * Complete.
 */
using System.Collections.Generic;

namespace Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider
{
    public static class AllProducts
    {
        #region Public Properties

        public static List<AvailableProducts> Products { get; } = new List<AvailableProducts>
        {
            AvailableProducts.Complete
        };

        #endregion Public Properties
    }
}

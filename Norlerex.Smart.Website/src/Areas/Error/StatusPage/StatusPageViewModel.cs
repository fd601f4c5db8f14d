/*
 * Carries a nullable status code to a view; it stays null unless set.
 */
namespace Norlerex.Smart.Website.Areas.Error.StatusPage
{
    public class StatusPageViewModel
    {
        #region Properties

        public int? StatusCode { get; set; }
        #endregion
    }
}

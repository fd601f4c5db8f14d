using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure
{
    /// <summary>
    /// HTTP access used to reach a ComCenter controller through its web pages and form posts.
    /// </summary>
    public interface IHttpClientService
    {
        /// <summary>
        /// Gets the site content.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="urlPart">The URL part.</param>
        /// <returns>the site content in string representation</returns>
        Task<string> GetSiteContent(string address, string urlPart);

        /// <summary>
        /// Posts the HTML form data.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="formParams">The form params.</param>
        /// <returns>a reqponse code bool for success or error</returns>
        Task<bool> PostHtmlFormData(string address, IDictionary<string, string> formParams);
    }
}

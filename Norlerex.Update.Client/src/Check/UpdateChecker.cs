/*
 * Asks a remote update service whether a newer release exists for one product and client version.
 * GetUpdateUrl builds the query from the two constructor values. GetJsonResult downloads the
 * response body with a WebClient, and GetStatus deserializes that JSON into an UpdateResult. Each
 * GetStatus call makes a new synchronous request, and download or parse exceptions reach the
 * caller.
 */
using Norlerex.Update.Client.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Net;

namespace Norlerex.Update.Client.Check
{
    public class UpdateChecker : IUpdateChecker
    {
        private const string BaseUrl = "https://update-service.example/v2/update?";
        private readonly int ProductId;
        private readonly string YourVersion;

        public UpdateChecker(int productId, string yourVersion)
        {
            ProductId = productId;
            YourVersion = yourVersion;
        }

        public UpdateResult GetStatus()
        {
            var json = this.GetJsonResult();
            return JsonConvert.DeserializeObject<UpdateResult>(json);
          
        }

        public Uri GetUpdateUrl()
        {
            // Build URL
            StringBuilder sb = new StringBuilder(BaseUrl);
            // For product 66 and version "1.2", the URL becomes BaseUrl followed by
            // ProductId=66&clientVersion=1.2.
            sb.Append("ProductId=" + ProductId.ToString());
            sb.Append("&clientVersion=" + YourVersion);
            return new Uri(sb.ToString());
        }

        private string GetJsonResult()
        {
            // Call URL
            var url = this.GetUpdateUrl();
            using (WebClient wc = new WebClient())
            {
                return wc.DownloadString(url);
            }
        }
    }
}

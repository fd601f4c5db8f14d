/*
 * Wraps an injected HttpClient to fetch a device page as a string and to post form data to the
 * device's cgiread path.
 */
using Norlerex.Ast.Communication.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure
{
  public class HttpClientService : IHttpClientService
  {
    private const string SettingsUrl = "/cgi-bin/cgiread";

    private readonly HttpClient HttpClient;

    public HttpClientService(HttpClient httpClient)
    {
      HttpClient = httpClient;
    }

    public async Task<string> GetSiteContent(string address, string urlPart)
    {
      var url = address.HttpUrlWithPath(urlPart);

      // GetStringAsync throws on a non-success status instead of returning.
      return await HttpClient.GetStringAsync(url);
    }

    public async Task<bool> PostHtmlFormData(string address, IDictionary<string, string> formParams)
    {
      var formUrlEncodeSettings = new FormUrlEncodedContent(formParams);

      // This URL is built by plain concatenation, always over http and always with the fixed
      // cgiread path, whatever path was used for reading.
      var result = await HttpClient.PostAsync("http://" + address + SettingsUrl, formUrlEncodeSettings);

      return result.IsSuccessStatusCode;
    }
  }
}

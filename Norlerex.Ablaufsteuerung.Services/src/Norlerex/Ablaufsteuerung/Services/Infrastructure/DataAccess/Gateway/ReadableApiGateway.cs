using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Core.Base.DataAccess.Network.Http;
using IHttpClientExtensions = Norlerex.Core.Base.DataAccess.Network.Http.IHttpClientExtensions;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
	public sealed class ReadableApiGateway : IReadableApiGateway
	{
		/// <summary>
		/// Not readonly because SetHttpClient replaces it, and later requests then go through the
		/// new client.
		/// </summary>
		private IHttpClient HttpClient;
		private readonly IAuthentificationProvider Provider;

		public ReadableApiGateway(IHttpClient httpClient, IAuthentificationProvider provider)
		{
			this.HttpClient = httpClient;
			this.Provider = provider;
		}

		public void SetHttpClient(IHttpClient httpClient)
		{
			this.HttpClient = httpClient;
		}

		public async Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url)
		{
			CheckUrl(url);
			var response = await this.GetResponse(url);

			// The status code alone decides which type the body is read into, and both branches
			// use the same shared formatter.
			if (response.IsSuccessStatusCode)
			{
				var result = await response.Content.ReadAsAsync<TContent>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, result);
			}
			else
			{
				var result = await response.Content.ReadAsAsync<TErrorResult>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, result);
			}
		}

		/// <summary>
		/// Returns the raw body text on success, with no JSON parsing. Errors are still parsed as
		/// JSON into TErrorResult.
		/// </summary>
		public async Task<ApiResult<string, TErrorResult>> GetAsync<TErrorResult>(Uri url)
		{
			CheckUrl(url);
			var response = await this.GetResponse(url);

			if (response.IsSuccessStatusCode)
			{
				var result = await response.Content.ReadAsStringAsync();
				return ApiResult<string, TErrorResult>.Success(response.StatusCode, result);
			}
			else
			{
				var result = await response.Content.ReadAsAsync<TErrorResult>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<string, TErrorResult>.Failure(response.StatusCode, result);
			}
		}

		private static void CheckUrl(Uri url)
		{
			if (url.ToString().StartsWith("http://0.0.0.0", System.StringComparison.InvariantCulture))
			{
				throw new GatewayFailedException("AST is not configured. Please configure ip address.");
			}
		}

		private async Task<HttpResponseMessage> GetResponse(Uri url)
		{
			// Authentication is fetched per request rather than cached, so whatever the provider
			// returns at call time is used.
			var authentification = this.Provider.GetAuthentification();
			return await HttpClient.GetAsync(url, authentification);
		}
	}
}

/*
 * Sends JSON posts and deletes to a remote API and turns each response into an ApiResult. Every
 * public call first runs CheckUrl, then takes a header from the authentication provider, then
 * sends through the held IHttpClient. The post variants share PostApiResult to read the reply.
 * Overloads differ only in whether the body is an object or a ready-made JSON string, and whether
 * a timeout is passed on. SetHttpClient replaces the client used by later calls.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Extensions.Http;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Core.Base.DataAccess.Network.Http;
using IHttpClientExtensions = Norlerex.Core.Base.DataAccess.Network.Http.IHttpClientExtensions;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
	public sealed class ReadWriteApiGateway : IReadWriteApiGateway
	{
		private IHttpClient HttpClient;
		private readonly IAuthentificationProvider AuthentificationProvider;

		public ReadWriteApiGateway(IHttpClient httpClient, IAuthentificationProvider authentificationProvider)
		{
			this.HttpClient = httpClient;
			this.AuthentificationProvider = authentificationProvider;
		}

		public void SetHttpClient(IHttpClient httpClient)
		{
			this.HttpClient = httpClient;
		}

		public async Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content)
		{
			CheckUrl(url);
			var authentification = this.AuthentificationProvider.GetAuthentification();
			var response = await HttpClient.PostAsJsonAsync(url, content, authentification);
			
			return await PostApiResult<TContent, TErrorResult>(response);
		}

		public async Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content, TimeSpan timeout)
		{
			CheckUrl(url);
			var authentification = this.AuthentificationProvider.GetAuthentification();
			var response = await HttpClient.PostAsJsonAsync(url, content, authentification, timeout);

			return await PostApiResult<TContent, TErrorResult>(response);
		}

		public async Task<ApiResult<TContent, TErrorResult>> PostJsonStringAsync<TContent, TErrorResult>(Uri url, string content)
		{
			CheckUrl(url);
			var authentification = this.AuthentificationProvider.GetAuthentification();
			var response = await HttpClient.PostAsJsonStringAsync(url, content, authentification);

			return await PostApiResult<TContent, TErrorResult>(response);
		}

		public async Task<ApiResult<TContent, TErrorResult>> PostJsonStringAsync<TContent, TErrorResult>(Uri url, string content, TimeSpan timeout)
		{
			CheckUrl(url);
			var authentification = this.AuthentificationProvider.GetAuthentification();
			var response = await HttpClient.PostAsJsonStringAsync(url, content, authentification, timeout);

			return await PostApiResult<TContent, TErrorResult>(response);
		}

		public async Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url)
		{
			CheckUrl(url);
			var authentification = this.AuthentificationProvider.GetAuthentification();
			// The URI is rebuilt from its absolute form before sending, so a relative url makes
			// AbsoluteUri throw InvalidOperationException.
			var response = await HttpClient.DeleteAsync(new Uri(url.AbsoluteUri), authentification);

			if (response.IsSuccessStatusCode)
			{
				var statusCode = response.StatusCode;
				var contentResult = await response.Content.ReadAsAsync<TContent>();
				return ApiResult<TContent, TErrorResult>.Success(statusCode, contentResult);
			}
			else
			{
				var statusCode = response.StatusCode;
				// Unlike the post path, delete reads both success and error bodies with the
				// default formatters rather than the JsonConverterProvider one.
				var result = await response.Content.ReadAsAsync<TErrorResult>();
				return ApiResult<TContent, TErrorResult>.Failure(statusCode, result);
			}
		}

		private static void CheckUrl(Uri url)
		{
			if (url.ToString().StartsWith("http://0.0.0.0", System.StringComparison.InvariantCulture))
			{
				throw new GatewayFailedException("AST is not configured. Please configure ip address.");
			}
		}

		/// <summary>
		/// The status decides the branch: 2xx reads the body as TContent, and anything else reads
		/// it as TErrorResult. Both use the shared JSON formatter, and the status code is kept in
		/// either case.
		/// </summary>
		private static async Task<ApiResult<TContent, TErrorResult>> PostApiResult<TContent, TErrorResult>(HttpResponseMessage response)
		{
			if (response.IsSuccessStatusCode)
			{
				var statusCode = response.StatusCode;
				var contentResult = await response.Content.ReadAsAsync<TContent>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Success(statusCode, contentResult);
			}
			else
			{
				var statusCode = response.StatusCode;
				var result = await response.Content.ReadAsAsync<TErrorResult>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Failure(statusCode, result);
			}
		}
	}
}

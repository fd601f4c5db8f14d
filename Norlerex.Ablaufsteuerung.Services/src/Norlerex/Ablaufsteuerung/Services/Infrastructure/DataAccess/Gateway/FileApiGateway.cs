/*
 * Uploads and downloads binary content over HTTP and wraps each response in an ApiResult. Each
 * call first asks the authentication provider for a header, then sends through the held
 * IHttpClient. It then reads the body either as the success type or, with the shared JSON
 * formatter, as the error type. SetHttpClient can replace the client after construction, and later
 * calls use the new one.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Core.Base.DataAccess.Network.Http;
using IHttpClientExtensions = Norlerex.Core.Base.DataAccess.Network.Http.IHttpClientExtensions;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
	public sealed class FileApiGateway : IFileApiGateway
	{
		private IHttpClient HttpClient;
		private readonly IAuthentificationProvider AuthentificationProvider;

		public FileApiGateway(IHttpClient httpClient, IAuthentificationProvider authentificationProvider)
		{
			this.HttpClient = httpClient;
			this.AuthentificationProvider = authentificationProvider;
		}

		public void SetHttpClient(IHttpClient httpClient)
		{
			this.HttpClient = httpClient;
		}

		public async Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint, MemoryStream stream)
		{
			var authentification = this.AuthentificationProvider.GetAuthentification();
			// The callback receives the message to be sent, so the header fetched above and the
			// octet-stream content type are set on each upload.
			var response = await HttpClient.Upload(endpoint, stream, (x) =>
			{
				x.Headers.Authorization = authentification;
				x.Content.Headers.Add("Content-Type", "application/octet-stream");

			});

			if (response.IsSuccessStatusCode)
			{
				var statusCode = response.StatusCode;
				// Success bodies are read with the default formatters, while error bodies below
				// use the JsonConverterProvider formatter.
				var result = await response.Content.ReadAsAsync<TContent>();
				return ApiResult<TContent, TErrorResult>.Success(statusCode, result);
			}
			else
			{
				var statusCode = response.StatusCode;
				var result = await response.Content.ReadAsAsync<TErrorResult>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Failure(statusCode, result);
			}
			

		}

		public async Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri) where TContent : Stream
		{

			var authentification = this.AuthentificationProvider.GetAuthentification();
			var response = await HttpClient.GetAsync(uri, authentification);

			if (response.IsSuccessStatusCode)
			{
				var stream = await response.Content.ReadAsStreamAsync();
				// TContent must be a type that the returned stream can be cast to, or this cast
				// throws InvalidCastException.
				return ApiResult<TContent, TErrorResult>.Success(response.StatusCode, (TContent)stream);
			}
			else
			{
				var result = await response.Content.ReadAsAsync<TErrorResult>(new[] { JsonConverterProvider.MediaFormater });
				return ApiResult<TContent, TErrorResult>.Failure(response.StatusCode, result);
			}
		}

	}
}

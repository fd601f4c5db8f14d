/*
 * Talks to an Ast40 device over plain HTTP. Deleting sequences performs two page downloads against
 * its cgi-bin endpoint, and restoring a backup posts a multipart form. Any exception, including
 * cancellation, is caught and turned into a false result rather than thrown.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Infrastructure.HttpClient;

namespace Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations.Ast40
{
  public class Ast40ScrewdrivingSequenceAlgoritm : IConcreteSenderForSequences
  {
    private const string DeleteAllSequencesUrl = "/cgi-bin/cgiread?site=prgremall&cmd=delprog&mode=2";
    private const string DeleteAllFinalValues = "/cgi-bin/cgiread?site=delfvalues&cmd=delvals&mode=2-";
    private const string UploadBackupUrl = "/cgi-bin/cgiread";

    private readonly IDownloadService DownloadService;
    private readonly IHttpClient HttpClient;

    public Ast40ScrewdrivingSequenceAlgoritm(IDownloadService downloadService, IHttpClient httpClient)
    {
      HttpClient = httpClient;
      DownloadService = downloadService;
    }

    public async Task<bool> DeleteAllSequencesAsync(String address, CancellationToken cancelToken)
    {
      try
      {
        // Final values are cleared first and that response is not inspected. Only the second
        // download, for the sequences, decides the result: true when its page text is non-empty.
        await DownloadService.DownloadSiteAsync("http://" + address + DeleteAllFinalValues, cancelToken);
        var site = await DownloadService.DownloadSiteAsync("http://" + address + DeleteAllSequencesUrl, cancelToken);

        return !string.IsNullOrEmpty(site);
      }
      catch
      {
        return false;
      }
    }

    public async Task<bool> UploadBackup(string address, byte[] backupFileData, CancellationToken cancelToken)
    {
      try
      {
        // One form carries three parts: the archive bytes under the file part, then the fixed site
        // and mode fields.
        var dataToPost = new MultipartFormDataContent();
        dataToPost.Add(new ByteArrayContent(backupFileData), "\"ulfile\"", "\"backup.tar.gz\"");
        dataToPost.Add(new StringContent("prgrestore"), "\"site\"");
        dataToPost.Add(new StringContent("2-"), "\"mode\"");

        var httpResponseMessage = await HttpClient.PostAsync("http://" + address + UploadBackupUrl, dataToPost, cancelToken);

        // Only the status code counts and the response body is not read, so any 2xx status gives
        // true.
        return httpResponseMessage.IsSuccessStatusCode;
      }
      catch
      {
        return false;
      }
    }
  }
}

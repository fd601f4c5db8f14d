/*
 * Fetches a file from a link asynchronously as a whole byte array, and reports its media type.
 */
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Tools
{
  public interface IDownloadFileService
  {
    public Task<byte[]> GetFileStream(Uri link);
    public string MediaType { get; }
  }
}

/*
 * Abstracts a single asynchronous operation that opens the connection to the data hub.
 */
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Hub
{
  public interface IDataHubConnector
  {
    Task Connect();    
  }
}

using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Infrastructure.Hub
{
  public interface IDataHubConnector
  {
    Task Connect();    
  }
}

/*
 * A unit of work exposing a single synchronous Execute method.
 */
namespace Norlerex.Smart.Website.Infrastructure.Startup
{
  public interface IStartupStep
  {
    void Execute();
  }
}

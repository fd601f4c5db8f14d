namespace Norlerex.Pks.Website.Infrastructure.Startup
{
  public interface IStartupStep
  {
    void Execute();
  }
}

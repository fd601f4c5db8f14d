namespace Norlerex.DrariNo.Integration.Infrastructure.Startup
{
    /// <summary>
    /// One task run at program start, in ascending Step order.
    /// </summary>
    public interface IStartupStep
    {
        int Step { get; }

        void Execute();
    }
}

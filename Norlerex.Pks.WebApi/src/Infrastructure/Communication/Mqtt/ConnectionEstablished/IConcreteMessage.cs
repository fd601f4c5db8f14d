/*
 * Message contract with a step number and a send action.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.Communication.Mqtt.ConnectionEstablished
{
    public interface IConcreteMessage
    {
        void Send();

        int Step { get; }
    }
}

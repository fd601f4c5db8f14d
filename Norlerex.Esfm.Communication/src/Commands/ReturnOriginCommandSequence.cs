/*
 * Runs a return-to-origin routine as three awaited steps: force Y1C on, read X4A, then force Y1C
 * off. Each step goes through the base class's ExecuteCommandTimeout with a five-second limit,
 * using the Connection that the constructor stores on the base class.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using System.Threading.Tasks;

namespace Norlerex.Esfm.Communication.Commands
{
    public class ReturnOriginCommandSequence : BaseCommandSequence
    {
        private readonly int TimeoutInSeconds = 5;

        public ReturnOriginCommandSequence(IConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// The steps run strictly in order, and each one starts only after the previous await
        /// completes.
        /// </summary>
        public override async Task Execute()
        {
            await Setup();
            await ConfirmOriginPosition();
            await ResetSetup();
        }

        private async Task Setup()
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new ForcedYSignalOutput(Connection, StateChangeFlag.Y1C, true));

        }

        private async Task ConfirmOriginPosition()
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new ReadXSingleSignalEsfmCommand(Connection, InputXSignal.X4A));
        }

        private async Task ResetSetup()
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new ForcedYSignalOutput(Connection, StateChangeFlag.Y1C, false));
        }

        /// <summary>
        /// This sequence takes no step data, so Prepare is not supported.
        /// </summary>
        public override Task Prepare(StepData stepData)
        {
            throw new System.NotSupportedException();
        }
    }
}

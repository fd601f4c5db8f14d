/*
 * Runs a motion with caller-supplied step data. Prepare must be called first: it forces Y30 and
 * Y19 on, reads X49, then writes the step data, with each step awaited under a five-second limit.
 * Execute then pushes a start-operation command and waits on a read of X4B with a limit of 60.
 * Execute does not repeat any of the preparation steps.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using System.Threading.Tasks;

namespace Norlerex.Esfm.Communication.Commands
{
    public class RunningWithSpecifiedDataCommandSequence : BaseCommandSequence
    {
        private readonly int TimeoutInSeconds = 5;

        public RunningWithSpecifiedDataCommandSequence(IConnection connection)
        {
            Connection = connection;
        }

        public override async Task Prepare(StepData stepData)
        {
            await SetInputOperationMode();
            await TurnServoOn();
            await ConfirmServoOn();
            await WriteData(stepData);
        }

        public override async Task Execute()
        {
            // The start command is pushed directly, not through ExecuteCommandTimeout. Its
            // OnSuccess and OnFailure events therefore have no handlers attached here.
            var command = new StartOperationEsfmCommand(Connection);
            Connection.PushMessage(command);
            // The limit of 60 is passed in the same argument position as TimeoutInSeconds.
            await ExecuteCommandTimeout(60, new ReadXSingleSignalEsfmCommand(Connection, InputXSignal.X4B));
        }

        private async Task SetInputOperationMode()
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new ForcedYSignalOutput(Connection, StateChangeFlag.Y30, true));
        }

        private async Task TurnServoOn()
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new ForcedYSignalOutput(Connection, StateChangeFlag.Y19, true));
        }

        private async Task ConfirmServoOn()
        {
            // This read of X49 runs only after the Y19 write step has been awaited.
            await ExecuteCommandTimeout(TimeoutInSeconds, new ReadXSingleSignalEsfmCommand(Connection, InputXSignal.X49));
        }

        private async Task WriteData(StepData stepData)
        {
            await ExecuteCommandTimeout(TimeoutInSeconds, new WriteSpecifiedDataEsfmCommand(Connection, stepData));
        }
    }
}

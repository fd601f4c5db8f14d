/*
 * Runs a move as two waits in order: it writes a teaching entry with mode, destination, speed and
 * force, then starts the operation and waits on a read of input X4B. Each wait is bounded by
 * TimeoutInSeconds. Prepare is not supported, so all values come through the constructor.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;

namespace Norlerex.Esfm.Communication.Commands;

public class MoveCommandSequence : BaseCommandSequence
{
    private readonly MovementMode MovementMode;
    private readonly uint Destination;
    private readonly short MovingForce;
    private readonly short Speed;
    /// <summary>
    /// Bound for each single wait, 60 seconds unless a subclass changes it; the whole sequence can
    /// take up to twice that.
    /// </summary>
    protected int TimeoutInSeconds = 60;

    public MoveCommandSequence(IConnection connection, MovementMode movementMode, double destination, short speed,
        short movingForce)
    {
        MovementMode = movementMode;
        // Destination is sent in hundredths; 12.34 becomes 1234. A negative value goes as its
        // signed 32-bit pattern, as StepData.ToPayloadByteArray sends it.
        Destination = (uint)Convert.ToInt32(destination * 100);
        Speed = speed;
        MovingForce = movingForce;
        Connection = connection;
    }

    public override async Task Execute()
    {
        await WriteTeaching(MovementMode, Destination, Speed, MovingForce);
        await StartOperation();
    }

    private async Task WriteTeaching(MovementMode movementMode, uint destination, short speed, short movingForce)
    {
        // The command is built from the fields, not from the parameters; from Execute both hold
        // the same values.
        await ExecuteCommandTimeout(TimeoutInSeconds,
            new WriteTeachingCommand(Connection, MovementMode, Destination, Speed, MovingForce));
    }

    private async Task StartOperation()
    {
        var startOperationEsfmCommand = new StartOperationEsfmCommand(Connection);
        // The start command is pushed with no wait of its own; the sequence waits on the X4B read
        // instead, and that wait ends on any reply, whatever its value.
        Connection.PushMessage(startOperationEsfmCommand);
        await ExecuteCommandTimeout(TimeoutInSeconds,
            new ReadXSingleSignalEsfmCommand(Connection, InputXSignal.X4B));
    }

    public override Task Prepare(StepData stepData)
    {
        throw new NotSupportedException();
    }
}

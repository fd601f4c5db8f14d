/*
 * Drives a motion controller through an IConnection: each request is a command object that is
 * queued with PushMessage or started with Execute, and its reply arrives through an OnSuccess
 * callback that sets a local variable. Most async methods then poll that variable with Task.Delay
 * and throw TimeoutException once a Stopwatch passes CommandTimeout milliseconds, a value that
 * Connect sets. Homing, steps and moves instead keep reading the X signals until the axis reports
 * in position or not busy. Connect must run first; Disconnect clears the queue, switches servo and
 * test mode off, then cancels and closes. Connection events are re-raised as the controller's own,
 * and MovingStarted and MovingStopped bracket movements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

using Norlerex.Esfm.Communication.Commands;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;
using Norlerex.Esfm.Communication.Infrastructure.Extensions;

namespace Norlerex.Esfm.Communication.Controller
{
    public class EsfmController : IEsfmController, IDisposable
    {
        /// <summary>
        /// Connect replaces this on every call and Disconnect cancels it. Its token is the one
        /// handed to Connection.Open, and Dispose releases whichever instance is current.
        /// </summary>
        CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        private readonly IConnection Connection;
        /// <summary>
        /// Dispose(bool) sets this once, so any later disposal does nothing.
        /// </summary>
        private bool Disposed;

        public EsfmController(IConnection connection)
        {
            Connection = connection;

            // Each handler passes on the connection's own sender and args unchanged, so
            // subscribers see the connection, not the controller, as sender. These subscriptions
            // are made once per controller and never removed.
            Connection.Connected += (sender, args) =>
            {
                Connected?.Invoke(sender, args);
            };

            Connection.Disconnected += (sender, args) =>
            {
                Disconnected?.Invoke(sender, args);
            };

            Connection.ConnectionBroken += (sender, args) =>
            {
                ConnectionBroken?.Invoke(sender, args);
            };
        }

        /// <summary>
        /// Opens the connection with one stop bit, the given port and the given wait time, and
        /// stores commandTimeout for every polling method. Until this runs, CommandTimeout stays 0,
        /// so any wait throws after its first delay.
        /// </summary>
        public void Connect(string comport, int waitTimeInMs, int commandTimeout = 10000)
        {
            // A fresh source is needed because Disconnect cancels the previous one, and a
            // cancelled source cannot be reset.
            CancellationTokenSource = new CancellationTokenSource();
            CommandTimeout = commandTimeout;

            Connection.Open(options =>
            {
                options.ComPort = comport;
                options.StopBits = StopBits.One;
                options.WaitTime = waitTimeInMs;
            }, CancellationTokenSource.Token);
        }

        public event EventHandler<EventArgs>? Connected;
        public event EventHandler<EventArgs>? Disconnected;
        public event EventHandler<EventArgs>? ConnectionBroken;

        public int CommandTimeout { get; set; }
        public bool IsConnected => Connection.IsConnected;

        public async Task Disconnect()
        {
            // Dropping pending commands first lets the two signal writes below go out next instead
            // of waiting behind a backlog.
            Connection.EnforceClear();
            // Servo and test mode are switched off while the connection is still open. Each call
            // waits for its acknowledgement and can throw TimeoutException, in which case the
            // token is not cancelled and Close is not reached.
            await SetServoOn(false);
            await SetTestMode(false);

            CancellationTokenSource.Cancel();
            Connection.Close();
        }

        /// <summary>
        /// Runs the return-to-origin sequence, then reads the X signals about once a second until
        /// InPosition is true. The budget counts down before each wait: with timeoutInSeconds 5 the
        /// loop waits at most four seconds, breaks when the count hits 0 and throws
        /// TimeoutException. A value of zero or less never reaches 0 by decrementing, so then only
        /// the in-position flag ends the loop.
        /// </summary>
        public async Task GoHome(int timeoutInSeconds)
        {
            DoMovingStarted();
            var returnOriginCommandSequence = new ReturnOriginCommandSequence(Connection);
            await returnOriginCommandSequence.Execute();

            var inPosition = false;
            var inPositionCommand = new ReadXSignalsEsfmCommand(Connection);
            Connection.PushMessage(inPositionCommand);

            // The same command object is pushed again on each pass, so this one handler sees every
            // reply.
            inPositionCommand.OnSuccess += (s, e) =>
            {
                inPosition = ((XSignals)e.Data).InPosition;
            };

            while (!inPosition)
            {
                timeoutInSeconds--;

                if (timeoutInSeconds == 0)
                {
                    break;
                }

                await Task.Delay(1000);
                Connection.PushMessage(inPositionCommand);
            }

            if (timeoutInSeconds == 0)
            {
                // Awaiting the faulted task rethrows the TimeoutException, so the queue clear and
                // MovingStopped below are skipped on timeout.
                await Task.FromException(new TimeoutException());
            }

            // Clears whatever is still queued before MovingStopped is raised.
            Connection.EnforceClear();
            DoMovingStopped();
        }

        /// <summary>
        /// Reads the stored data of step stepNo (cast to byte), runs it through the specified-data
        /// sequence, then waits until the X signals report not Busy. The read waits up to
        /// CommandTimeout ms, polling every 50 ms. The busy wait has its own fixed 30-second
        /// budget, counted as in GoHome, so it throws after 29 one-second waits. No moving events
        /// are raised here.
        /// </summary>
        public async Task ExecuteStep(int stepNo)
        {
            int timeoutInSeconds = 30;
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            StepData? stepData = null;

            var cmd = new ReadStepData(Connection, (byte)stepNo);

            cmd.OnSuccess += (s, data) =>
            {
                stepData = (StepData)data.Data;
            };

            Connection.PushMessage(cmd);
            while (stepData == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(50);
            }

            var command = new RunningWithSpecifiedDataCommandSequence(Connection);
            // Prepare and Execute run on one sequence instance, with Prepare first.
            await command.Prepare(stepData);
            await command.Execute();

            bool inPosition = false;
            var inPositionCommand = new ReadXSignalsEsfmCommand(Connection);
            Connection.PushMessage(inPositionCommand);
            await Task.Delay(100);
            inPositionCommand.OnSuccess += (s, e) =>
            {
                // Here completion means Busy is clear, not InPosition as in GoHome.
                inPosition = !((XSignals)e.Data).Busy;
            };

            while (!inPosition)
            {
                timeoutInSeconds--;
                if (timeoutInSeconds == 0)
                {
                    break;
                }

                await Task.Delay(1000);
                Connection.PushMessage(inPositionCommand);
            }

            if (timeoutInSeconds == 0)
            {
                await Task.FromException(new TimeoutException());
            }
        }

        /// <summary>
        /// Both test-drive methods always throw NotSupportedException.
        /// </summary>
        public void StartTestDrive()
        {
            throw new NotSupportedException();
        }

        public void StopTestDrive()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Polls every 5 ms for the status reply and returns it cast to StateData. It throws
        /// TimeoutException once more than CommandTimeout ms have passed.
        /// </summary>
        public async Task<StateData> GetCurrentState()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            StateData? result = null;

            ReadStatusDataEsfmCommand cmd = new ReadStatusDataEsfmCommand(Connection);
            cmd.OnSuccess += (s, args) =>
             {
                 result = (StateData)args.Data;
             };

            Connection.PushMessage(cmd);

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(TimeSpan.FromMilliseconds(5));
            }

            return result;
        }

        /// <summary>
        /// Forces Y signal Y19 to value and waits for the command's success callback, polling every
        /// 25 ms. Nothing is read from the reply, and it throws TimeoutException after
        /// CommandTimeout ms. SetSetup, SetHold, SetReset, SuperReset and SetTestMode follow the
        /// same pattern with Y1C, Y18, Y1B, Y45 and Y30.
        /// </summary>
        public async Task SetServoOn(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y19, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        public async Task SetSetup(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y1C, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        public async Task SetHold(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y18, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        /// <summary>
        /// Y1B is also the signal that Stop sets and then clears.
        /// </summary>
        public async Task SetReset(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y1B, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        public async Task SuperReset(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y45, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        /// <summary>
        /// Disconnect calls this with false right after switching the servo off.
        /// </summary>
        public async Task SetTestMode(bool value)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new ForcedYSignalOutput(Connection, StateChangeFlag.Y30, value);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        /// <summary>
        /// Reads alarm groups 0 to 15 one after another, each with its own CommandTimeout budget,
        /// so the whole call can take up to 16 times CommandTimeout. The array index equals the
        /// group number.
        /// </summary>
        public async Task<AlarmGroup[]> ReadAlarmGroups()
        {
            var result = new AlarmGroup[16];

            var currentAlarmGroup = 0;
            while (currentAlarmGroup < 16)
            {
                var loaded = false;

                var stopWatch = new Stopwatch();
                stopWatch.Start();

                var readAlarmCommand = new ReadAlarmEsfmCommand(Connection, (short)currentAlarmGroup);
                // Captures this pass's group number, so a reply that arrives after the counter has
                // moved on still lands in its own slot.
                var closureGroup = currentAlarmGroup;

                readAlarmCommand.OnSuccess += (s, args) =>
                {
                    result[closureGroup] = (AlarmGroup)args.Data;
                    loaded = true;
                };

                Connection.PushMessage(readAlarmCommand);

                while (!loaded)
                {
                    if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                    {
                        stopWatch.Stop();
                        throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                    }

                    await Task.Delay(TimeSpan.FromMilliseconds(5));
                }

                currentAlarmGroup++;
            }

            return result;
        }

        /// <summary>
        /// Reads one group, with the number cast to short, polling every 25 ms. It either returns a
        /// non-null group or throws TimeoutException, so the nullable result is never null when
        /// returned.
        /// </summary>
        public async Task<AlarmGroup?> ReadAlarmGroup(int alarmGroup)
        {
            AlarmGroup? result = null;
            var readAlarmCommand = new ReadAlarmEsfmCommand(Connection, (short)alarmGroup);

            readAlarmCommand.OnSuccess += (s, args) =>
            {
                result = (AlarmGroup)args.Data;
            };

            var stopWatch = new Stopwatch();
            stopWatch.Start();
            Connection.PushMessage(readAlarmCommand);

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(TimeSpan.FromMilliseconds(25));
            }

            return result;
        }

        /// <summary>
        /// Sends the step data for stepNumber and waits for the acknowledgement.
        /// WriteStepIdentifier does the same for the name and group bytes.
        /// </summary>
        public async Task WriteStep(byte stepNumber, StepData stepData)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new WriteStepEsfmCommand(Connection, stepNumber, stepData);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        public async Task WriteStepIdentifier(byte stepNumber, byte name, byte group)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var writtenToController = false;
            var cmd = new WriteStepNameCommand(Connection, stepNumber, name, group);
            cmd.OnSuccess += (sender, args) =>
            {
                writtenToController = true;
            };

            Connection.PushMessage(cmd);

            while (!writtenToController)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }
        }

        /// <summary>
        /// Issues two requests for the same step and returns only when both replies have arrived:
        /// the step data, and the name word that fills Name and SequenceDescriptor. Both commands
        /// are started with Execute, not queued with PushMessage.
        /// </summary>
        public async Task<StepData?> ReadStepData(byte stepNumber)
        {
            StepData? result = null;
            var nameRead = false;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var cmd = new ReadStepData(Connection, stepNumber);
            cmd.OnSuccess += (s, e) => { result = e.Data as StepData; };
            cmd.Execute();

            var cmdName = new ReadStepName(Connection, stepNumber);
            // This handler writes into result, so it relies on the step-data reply having been
            // handled first. The null-forgiving operator only silences the compiler warning.
            cmdName.OnSuccess += (s, e) =>
            {
                // e.Data is converted to a 16-bit value with the invariant culture; HighByte goes
                // to Name and LowByte to SequenceDescriptor.
                result!.Name = Convert.ToInt16(e.Data, CultureInfo.InvariantCulture).HighByte();
                result!.SequenceDescriptor = Convert.ToInt16(e.Data, CultureInfo.InvariantCulture).LowByte();
                nameRead = true;
            };
            cmdName.Execute();

            // Both conditions must hold, so a data reply without a name reply still ends in
            // TimeoutException.
            while (result == null || !nameRead)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }

            return result;
        }

        /// <summary>
        /// Waits like ReadStepData, but for the controller's current step data and a single reply.
        /// The as-cast leaves result null for a reply of another type, which keeps the loop waiting
        /// until the timeout.
        /// </summary>
        public async Task<StepData?> ReadCurrentStepData()
        {
            StepData? result = null;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var cmd = new ReadCurrentStepData(Connection);
            cmd.OnSuccess += (o, args) => { result = args.Data as StepData; };
            Connection.PushMessage(cmd);

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }

            return result;
        }

        /// <summary>
        /// Each of these two methods builds its own sequence object, so this class shares no state
        /// between them. ExecuteStep runs both steps on one instance instead. stepData is passed
        /// through without a null check.
        /// </summary>
        public Task PrepareCurrentStepData(StepData? stepData)
        {
            var cmd = new RunningWithSpecifiedDataCommandSequence(Connection);
            return cmd.Prepare(stepData!);
        }

        public Task ExecuteCurrentStepData()
        {
            var cmd = new RunningWithSpecifiedDataCommandSequence(Connection);
            return cmd.Execute();
        }

        /// <summary>
        /// Starts ReadStepData for steps 0 to 59 all at once, so sixty pairs of requests run side
        /// by side, each with its own CommandTimeout. Results are appended in the order the tasks
        /// finish, not by step number.
        /// </summary>
        public async Task<IList<StepData>> ReadAllStepData()
        {
            var result = new List<StepData>();
            var tasks = new List<Task<StepData?>>();

            for (byte i = 0; i < 60; i++)
            {
                var stepNumber = i;
                tasks.Add(ReadStepData(stepNumber));
            }

            while (tasks.Count > 0)
            {
                var doneTask = await Task.WhenAny(tasks);
                tasks.Remove(doneTask);
                // Awaiting the finished task rethrows its exception, so the first timed-out read
                // ends the call while the other started reads keep running.
                result.Add((await doneTask)!);
            }

            return result;
        }

        /// <summary>
        /// Covers the ten steps from sequence * 10: sequence 2 reads steps 20 to 29. Results come
        /// back in completion order, as in ReadAllStepData.
        /// </summary>
        public async Task<IList<StepData>> ReadAllStepDataForSequence(int sequence)
        {
            var result = new List<StepData>();

            var fromStep = sequence * 10;
            var toStep = fromStep + 10;

            var tasks = new List<Task<StepData?>>();

            for (var i = fromStep; i < toStep; i++)
            {
                // The cast keeps the low eight bits, and i stays fully within byte range only for
                // sequence 0 to 24.
                byte stepNumber = (byte)i;
                tasks.Add(ReadStepData(stepNumber));
            }

            while (tasks.Count > 0)
            {
                var doneTask = await Task.WhenAny(tasks);
                tasks.Remove(doneTask);
                result.Add((await doneTask)!);
            }

            return result;
        }

        /// <summary>
        /// Like the reads above, this one, ReadBasicParameter and ReadDefaultParameter poll every
        /// 25 ms and throw TimeoutException after CommandTimeout ms without a reply.
        /// </summary>
        public async Task<string?> ReadUnitName()
        {
            string? result = null;
            var cmd = new ReadUnitNameCommand(Connection);
            // The wait ends as soon as the reply's ToString result is non-null.
            cmd.OnSuccess += (s, e) => { result = e.Data.ToString()!; };
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            cmd.Execute();

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }

            return result;
        }

        public async Task<ControlerParameterLimits> ReadBasicParameter()
        {
            ControlerParameterLimits? result = null;
            var cmd = new ReadBasicParameterCommand(Connection);
            cmd.OnSuccess += (s, e) => { result = (ControlerParameterLimits)e.Data; };
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            cmd.Execute();

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }

            return result;
        }

        public async Task<ControlerDefaultParameterValues> ReadDefaultParameter()
        {
            ControlerDefaultParameterValues? result = null;
            var cmd = new ReadDefaultParameterCommand(Connection);
            cmd.OnSuccess += (s, e) => { result = (ControlerDefaultParameterValues)e.Data; };
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            cmd.Execute();

            while (result == null)
            {
                if (CommandTimeout < stopWatch.ElapsedMilliseconds)
                {
                    stopWatch.Stop();
                    throw new TimeoutException("Operation was cancelled due to an command timeout exception.");
                }

                await Task.Delay(25);
            }

            return result;
        }

        /// <summary>
        /// Scales offset by 100 and truncates toward zero, so 1.5 becomes 150 and -0.257 becomes
        /// -25. The command is queued without waiting for a reply, so the method returns before the
        /// controller has the value.
        /// </summary>
        public void WriteOrigOffset(double offset)
        {
            var offsetAmountSent = (long)(offset * 100);
            var cmd = new WriteOrigOffsetCommand(Connection, offsetAmountSent);
            Connection.PushMessage(cmd);
        }

        /// <summary>
        /// Drops queued commands without sending them. Jogging, Stop, Disconnect and GoHome clear
        /// the queue the same way.
        /// </summary>
        public void CleanMessageQueue()
        {
            Connection.EnforceClear();
        }

        /// <summary>
        /// Only the current CancellationTokenSource is released here. The connection is neither
        /// closed nor disposed; closing it is left to Disconnect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                Disposed = true;
                if (disposing)
                {
                    CancellationTokenSource.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// These are raised with this controller as sender. GoHome and Move raise both, and Stop
        /// raises only MovingStopped.
        /// </summary>
        public event EventHandler<EventArgs>? MovingStarted;
        public event EventHandler<EventArgs>? MovingStopped;

        protected void DoMovingStarted()
        {
            MovingStarted?.Invoke(this, new EventArgs());
        }

        protected void DoMovingStopped()
        {
            MovingStopped?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Both public moves share Move. Distance and position go to the sequence unscaled, whereas
        /// WritePosition and WriteOrigOffset multiply by 100.
        /// </summary>
        public async Task MoveRelative(double distance, short speed, short movingForce)
        {
            await Move(MovementMode.Relative, distance, speed, movingForce);
        }

        public async Task MoveAbsolute(double position, short speed, short movingForce)
        {
            await Move(MovementMode.Absolute, position, speed, movingForce);
        }

        /// <summary>
        /// Runs the move sequence, raises MovingStarted, then reads the X signals every 100 ms
        /// until InPosition is set or Busy is clear. The loop has no time limit of its own: only
        /// such a reply or a failed read ends it.
        /// </summary>
        private async Task Move(MovementMode movementMode, double position, short speed, short movingForce)
        {
            var inPosition = false;
            var moveCommandSequence = new MoveCommandSequence(Connection, movementMode, position, speed, movingForce);

            var inPositionCommand = new ReadXSignalsEsfmCommand(Connection);
            inPositionCommand.OnSuccess += (s, e) =>
            {
                inPosition = ((XSignals)e.Data).InPosition || !((XSignals)e.Data).Busy;
            };

            // A failed read is treated as arrival, so it also ends the wait, and MovingStopped is
            // still raised.
            inPositionCommand.OnFailure += (s, e) =>
            {
                inPosition = true;
            };

            await moveCommandSequence.Execute();

            DoMovingStarted();
            Connection.PushMessage(inPositionCommand);

            while (!inPosition)
            {
                await Task.Delay(100);
                // A new read is queued only while the connection is idle, so reads do not pile up
                // behind one another during a long move.
                if (!Connection.IsBusy)
                {
                    Connection.PushMessage(inPositionCommand);
                }
            }

            DoMovingStopped();
        }

        /// <summary>
        /// Clears the queue so the jog signal is sent next. The up pair sets Y1D true or false, and
        /// the down pair does the same with Y1E. Nothing waits for a reply, and no moving events
        /// are raised.
        /// </summary>
        public void JogDriveUpStart()
        {
            Connection.EnforceClear();
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1D, true));
        }

        public void JogDriveUpStop()
        {
            Connection.EnforceClear();
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1D, false));
        }

        public void JogDriveDownStart()
        {
            Connection.EnforceClear();
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1E, true));
        }

        public void JogDriveDownStop()
        {
            Connection.EnforceClear();
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1E, false));
        }

        /// <summary>
        /// speed is sent as given and queued without waiting for a reply.
        /// </summary>
        public void WriteSpeed(short speed)
        {
            var writeSpeedToSpecifiedDataCommand = new WriteSpeedToSpecifiedDataCommand(Connection, speed);
            Connection.PushMessage(writeSpeedToSpecifiedDataCommand);
        }

        /// <summary>
        /// position is multiplied by 100 in int arithmetic, so 25 is sent as 2500. A short times
        /// 100 always fits in an int.
        /// </summary>
        public void WritePosition(short position)
        {
            var writePositionToSpecifiedDataCommand = new WritePositionToSpecifiedDataCommand(Connection, position * 100);
            Connection.PushMessage(writePositionToSpecifiedDataCommand);
        }

        /// <summary>
        /// Clears the queue, then queues Y1B set and then cleared, the same signal SetReset writes.
        /// MovingStopped is raised at once, before either write is confirmed.
        /// </summary>
        public void Stop()
        {
            Connection.EnforceClear();
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1B, true));
            Connection.PushMessage(new ForcedYSignalOutput(Connection, StateChangeFlag.Y1B, false));
            DoMovingStopped();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using EsfmActuatorStandIn;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Esfm.Communication;
using Norlerex.Esfm.Communication.Commands;
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Controller;
using Norlerex.Esfm.Communication.Infrastructure.CrcCalculation;
using Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;
using Norlerex.Esfm.Communication.Monitor;
using Norlerex.Esfm.Communication.TestDrive;
using Norlerex.Esfm.Communication.TestDrive.Steps;
using Xunit;

namespace Norlerex.Esfm.Communication.Tests
{
    public sealed class EsfmTests : IDisposable
    {
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);
        private readonly Process Socat;
        private readonly string ControllerSide = Path.Combine(Path.GetTempPath(), $"esfm-{Guid.NewGuid():N}-a");
        private readonly string DeviceSide;
        private readonly EsfmActuator Actuator;
        private readonly Connection Connection = new Connection(new SerialPortFactory(), new Crc16());
        private readonly EsfmController Controller;

        public EsfmTests()
        {
            DeviceSide = ControllerSide.Replace("-a", "-b");
            Socat = Process.Start("socat", $"pty,raw,echo=0,link={ControllerSide} pty,raw,echo=0,link={DeviceSide}");
            for (var i = 0; i < 100 && !(File.Exists(ControllerSide) && File.Exists(DeviceSide)); i++) Thread.Sleep(50);
            Actuator = new EsfmActuator(DeviceSide);
            Controller = new EsfmController(Connection);
            Controller.Connect(ControllerSide, 500, 5000);
        }

        [Fact]
        public void Crc16_AppendsRtuCrcAndChecksIt()
        {
            var frame = new Crc16().GetCrc(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A });

            Assert.Equal(new byte[] { 0xC5, 0xCD }, frame[6..]);
            Assert.True(new Crc16().CheckCrc(frame));
            frame[2] ^= 1;
            Assert.False(new Crc16().CheckCrc(frame));
        }

        [Fact]
        public async Task MoveAbsoluteThenRelative_ReachesPositionReadInState()
        {
            await Controller.SetServoOn(true).WaitAsync(Limit);
            await Controller.MoveAbsolute(12.5, 100, 50).WaitAsync(Limit);
            await Controller.MoveRelative(2.25, 100, 50).WaitAsync(Limit);

            var state = await Controller.GetCurrentState().WaitAsync(Limit);

            Assert.Equal(14.75, state.CurrentPosition);
            Assert.Equal(14.75, Actuator.PositionMm);
            await Controller.MoveRelative(-3.75, 100, 50).WaitAsync(Limit);
            Assert.Equal(11, (await Controller.GetCurrentState().WaitAsync(Limit)).CurrentPosition);
        }

        [Fact]
        public async Task GoHome_ReturnsToOrigin()
        {
            await Controller.MoveAbsolute(5, 100, 50).WaitAsync(Limit);
            await Controller.GoHome(5).WaitAsync(Limit);

            Assert.Equal(0, (await Controller.GetCurrentState().WaitAsync(Limit)).CurrentPosition);
        }

        [Fact]
        public void AnswerWithBadCrc_IsRefused()
        {
            ErrorCode? error = null;
            var done = new ManualResetEventSlim();
            var command = new ReadStatusDataEsfmCommand(Connection);
            command.OnSuccess += (s, e) => done.Set();
            command.OnFailure += (s, e) => { error = e.ErrorResult.ErrorCode; done.Set(); };

            Actuator.CorruptNextAnswer = true;
            command.Execute();

            Assert.True(done.Wait(5000));
            Assert.NotNull(error);
        }

        [Fact]
        public void ConnectionOpenedWithDefaultWaitTime_ReceivesTheFirstAnswer()
        {
            Connection.Close();
            var connection = new Connection(new SerialPortFactory(), new Crc16());
            connection.Open(o => o.ComPort = ControllerSide, CancellationToken.None);
            short? echoed = null;
            var done = new ManualResetEventSlim();
            var command = new EchoBack(connection, 0x1234);
            command.OnSuccess += (s, e) => { echoed = (short)e.Data; done.Set(); };

            command.Execute();

            Assert.True(done.Wait(5000));
            Assert.Equal((short)0x1234, echoed);
            connection.Close();
        }

        [Fact]
        public void StateMonitor_PublishesServoReadyWhenServoIsOn()
        {
            var publisher = new RecordingPublisher();
            using var monitor = new StateMonitor(Connection, publisher) { ReadXSignals = true };
            Controller.SetServoOn(true).Wait();

            monitor.Start(o => o.IntervalMilliseconds = 50);

            Assert.True(SpinWait.SpinUntil(() => publisher.Published.Exists(p => p is XSignals x && x.ServoReady), 5000));
        }

        [Fact]
        public async Task ReadUnitName_WithoutAnswer_EndsWithTimeout()
        {
            Actuator.Dispose();

            var read = Controller.ReadUnitName();

            Assert.Same(read, await Task.WhenAny(read, Task.Delay(Limit)));
            await Assert.ThrowsAsync<TimeoutException>(() => read);
        }

        [Fact]
        public void TestDrive_EndsAfterItsLastStep()
        {
            using var executor = new TestDriveExecutor();
            executor.Start(new List<ITestDriveStep> { new TestDriveWaitStep(10), new TestDriveWaitStep(10) }).Wait();

            Assert.True(SpinWait.SpinUntil(() => executor.CurrentPosition == 2, 5000));
        }

        public void Dispose()
        {
            Controller.Dispose();
            Actuator.Dispose();
            Socat.Kill();
        }

        private sealed class RecordingPublisher : IEventPublisher
        {
            public List<object> Published { get; } = new List<object>();

            public void Publish<T>(T eventMessage)
            {
                lock (Published) Published.Add(eventMessage);
            }
        }
    }
}

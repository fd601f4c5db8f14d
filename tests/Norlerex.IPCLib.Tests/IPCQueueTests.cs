using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Norlerex.IPCLib.Tests
{
    public class IPCQueueTests
    {
        [Fact]
        public void Message_TravelsFromClientToServerOverLoopback()
        {
            const ushort slot = 731;
            using (var server = new IPCQueue(slot, true))
            using (var client = new IPCQueue(slot, false))
            {
                object received = null;
                var done = new ManualResetEventSlim();
                server.Recieved += obj => { received = obj; done.Set(); };

                client.StartClient();
                client.Send(new MessageDataWrite { netID = "127.0.0.1.1.1", port = 851, invokeId = 7, aGroup = 0x4020, aIndex = 4, data = new byte[] { 1, 2, 3 } }, IPCQueue.SendTimeout);

                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                var message = Assert.IsType<MessageDataWrite>(received);
                Assert.Equal(0x4020u, message.aGroup);
                Assert.Equal(new byte[] { 1, 2, 3 }, message.data);
            }
        }

        [Fact]
        public void MessagesThatPileUpBeyondOneRead_AllArriveInOrder()
        {
            const ushort slot = 732;
            using (var server = new IPCQueue(slot, true))
            using (var client = new IPCQueue(slot, false))
            {
                var received = new System.Collections.Concurrent.ConcurrentQueue<uint>();
                var first = new ManualResetEventSlim();
                server.Recieved += obj =>
                {
                    received.Enqueue(((MessageDataWriteResult)obj).invokeId);
                    // the handler holds the first read while the rest queue up on the socket
                    if (!first.IsSet) { first.Set(); Thread.Sleep(500); }
                };

                client.StartClient();
                for (uint id = 1; id <= 30; id++)
                    client.Send(new MessageDataWriteResult { netID = "127.0.0.1.1.1", port = 851, invokeId = id }, IPCQueue.SendTimeout);

                for (var i = 0; i < 100 && received.Count < 30; i++) Thread.Sleep(100);
                Assert.Equal(Enumerable.Range(1, 30).Select(i => (uint)i), received);
            }
        }

        [Fact]
        public void ClientStartedBeforeTheServer_ConnectsOnceTheServerListens()
        {
            const ushort slot = 733;
            using (var client = new IPCQueue(slot, false))
            {
                var connecting = System.Threading.Tasks.Task.Run(() => client.StartClient());
                Thread.Sleep(500);
                using (var server = new IPCQueue(slot, true))
                {
                    var done = new ManualResetEventSlim();
                    server.Recieved += obj => done.Set();

                    Assert.True(connecting.Wait(TimeSpan.FromSeconds(10)));
                    client.Send(new MessageDataWriteResult { netID = "127.0.0.1.1.1", port = 851, invokeId = 9 }, IPCQueue.SendTimeout);

                    Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                }
            }
        }

        [Fact]
        public void ObjectSerializer_RefusesTypesOfOtherAssemblies()
        {
            Assert.Equal(IPCCommands.Cmd_EndApplication, ObjectSerializer.ToObject(ObjectSerializer.ToByteArray(IPCCommands.Cmd_EndApplication)));
            Assert.Null(ObjectSerializer.ToObject(ObjectSerializer.ToByteArray(new System.Collections.Generic.List<int> { 1 })));
        }
    }
}

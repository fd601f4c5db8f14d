using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Norlerex.DCON.Common.Licence;
using Norlerex.DCON.Common.Licence.Infrastructure;
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using Norlerex.DCON.Common.Licence.Threads;
using Norlerex.DCON.Server.Infrastructure;
using Norlerex.UI.Language;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    /// <summary>
    /// The program's own licence objects after the 30-day demo was started the way the licence
    /// overview's Start Demo button does it, and a connected server on a free loopback port.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const ushort AmsPort = 27000;

        private readonly IDisposable MachineLock = MachineWideTestLock.Take();

        public ServerFixture()
        {
            var startDemo = new StartDemoButton();
            var startup = new StartupLicence(Program.DefaultLicenceProvider,
                new VerifyLicenceThread(Program.DefaultLicenceProvider, startDemo, int.MaxValue), startDemo,
                Program.FeatureMapping, Program.BackupFileProvider);
            startup.Start();
            Assert.True(startup.IsAdsServerLicencedOrInDemo());

            // The test assembly is the plug-in "DCON Test Device" of the Plugins folder.
            Directory.CreateDirectory(Program.PluginsFolder);
            File.Copy(typeof(TestDevice).Assembly.Location, Path.Combine(Program.PluginsFolder, "DconTest_Plugin.dll"), true);

            // The program's own language ("en", a neutral culture), set as Program.Main sets it before the
            // server starts: the server's threads take this thread's culture.
            LanguageSettings.LanguageFile = Path.Combine(RepositoryFolder, "Norlerex.DCON.Server", "src", "Resources", "Language.csv");
            LanguageSettings.Separator = ',';
            LanguageSettings.LoadFromDisk = true;
            LanguageSwitcher.SetLanguage(Program.Settings.Language);

            RouterPort = FreePort();
            Environment.SetEnvironmentVariable("ADS_ROUTER_PORT", RouterPort.ToString());
            Server = new AdsServer(AmsPort, "NORLEREX Connect ADS Server");
            ASTFactory.RegisterADSServer(Server);
            Server.Connect();
        }

        public int RouterPort { get; }

        /// <summary>The folder of Norlerex.sln above the tests' output folder.</summary>
        public static string RepositoryFolder
        {
            get
            {
                var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(folder.FullName, "Norlerex.sln"))) folder = folder.Parent;
                return folder.FullName;
            }
        }

        public AdsServer Server { get; }

        public void Dispose()
        {
            Server.Dispose();
            MachineLock.Dispose();
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private sealed class StartDemoButton : ILicenceWindowDisplayer
        {
            public void ShowLicenceWindowModal(IDefaultLicenceProvider licenceProvider, IFeatureMapping featureMapping) =>
                licenceProvider.PropagateProductUsage(featureMapping.OrderNumberOfAdsServer);
        }
    }

    [CollectionDefinition("Server")]
    public sealed class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>A device of a controller, found by the title of the controller's web page.</summary>
    public class TestDevice : ADSDevice
    {
        protected TestDevice()
        {
        }

        public TestDevice(MessageBuffer msg) : base(msg)
        {
            OrderInfo = new NorlerexInfo { OrderNumber = 136244 };
        }

        public override string Name => "DCON Test Device";

        public override void ThreadFuncAdsRead(MessageBuffer msg)
        {
            msg.data = Encoding.ASCII.GetBytes($"slot {msg.slot} group {msg.indexGroup:X} offset {msg.indexOffset}");
            EmitReadResult(msg, AdsErrorCode.NoError);
        }

        public override void ThreadFuncAdsWrite(MessageBuffer msg) => EmitWriteResult(msg, AdsErrorCode.NoError);

        public override void ThreadFuncAdsReadWrite(MessageBuffer msg) => EmitReadWriteResult(msg, AdsErrorCode.NoError);
    }

    /// <summary>The controller's web page on 127.0.0.1:80, whose title names its device type.</summary>
    internal sealed class ControllerPage : IDisposable
    {
        private readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 80);

        public ControllerPage(string title)
        {
            // Port 80 may be held for a moment by another test project's controller stand-in: wait for it.
            for (var wait = 0; ; wait++)
            {
                try { Listener.Start(); break; }
                catch (SocketException) when (wait < 600) { Thread.Sleep(100); }
            }
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = Listener.AcceptTcpClient();
                        new Thread(() => Answer(client, title)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => Listener.Stop();

        private static void Answer(TcpClient client, string title)
        {
            using (client)
            {
                var stream = client.GetStream();
                stream.Read(new byte[4096], 0, 4096);
                var page = Encoding.ASCII.GetBytes($"HTTP/1.0 200 OK\r\n\r\n<html><head><title>{title}</title></head></html>");
                stream.Write(page, 0, page.Length);
            }
        }
    }
}

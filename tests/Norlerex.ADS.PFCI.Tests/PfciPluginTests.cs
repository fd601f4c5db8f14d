using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Tests;
using PfciStandIn;
using Xunit;

namespace Norlerex.ADS.PFCI.Tests
{
    /// <summary>
    /// The server of <see cref="ServerFixture"/>, with the PFCi plug-in in its Plugins folder, a display of
    /// its own and a PFCi module stand-in on 127.0.0.1.
    /// </summary>
    public sealed class PfciFixture : IDisposable
    {
        private readonly ServerFixture Dcon;
        // Left running until the machine's run ends: windows of this process may still hold a connection to it.
        private readonly System.Diagnostics.Process Display;

        public PfciFixture()
        {
            Dcon = new ServerFixture();
            Device = new PfciDevice(10001);
            // A display of its own: the helper's windows are clicked by position, and other test runs show
            // windows on the shared display.
            Display = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1280x1024x24 -nolisten tcp")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Xvfb picks a free display number and writes it once it is ready.
            Environment.SetEnvironmentVariable("DISPLAY", ":" + Display.StandardOutput.ReadLine());
        }

        public int RouterPort => Dcon.RouterPort;
        public AdsServer Server => Dcon.Server;
        public PfciDevice Device { get; }

        public void Dispose()
        {
            Device.Dispose();
            Dcon.Dispose();
        }
    }

    public class PfciPluginTests : IClassFixture<PfciFixture>
    {
        private const uint NoError = 0, DeviceNotInitialized = 0x718;
        private readonly PfciFixture Fixture;

        public PfciPluginTests(PfciFixture fixture)
        {
            Fixture = fixture;
        }

        [Fact]
        public void CreateSpecial_StartsTheHelper_WhichReadsTheFirmware_AndDeleteEndsIt()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                Assert.Equal(NoError, Create(client, 5));
                var helper = Assert.Single(Helpers(5));
                Assert.True(File.Exists(Path.Combine(Tools.ApplicationPath, "Plugins", "running-5.pid")));

                var (result, data) = client.Read(0x5920, 0, 8);
                Assert.Equal(NoError, result);
                Assert.Equal("V1.04\0\0\0", Encoding.ASCII.GetString(data));

                Assert.Equal(NoError, Delete(client, 5));
                Assert.True(helper.HasExited);
            }
        }

        [Fact]
        public void CreateSpecial_WithThePidFileOfAnEndedRun_WhosePidAnotherProgramGot_LeavesThatProgramRunning()
        {
            var pidFile = Path.Combine(Tools.ApplicationPath, "Plugins", "running-3.pid");
            using (var other = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                File.WriteAllText(pidFile, other.Id.ToString());
                try
                {
                    Assert.Equal(NoError, Create(client, 3));
                    var helper = Assert.Single(Helpers(3));
                    for (var i = 0; i < 50 && !(File.Exists(pidFile) && File.ReadAllText(pidFile) == helper.Id.ToString()); i++) Thread.Sleep(100);
                    Assert.False(other.WaitForExit(500));
                    Assert.Equal(helper.Id.ToString(), File.ReadAllText(pidFile));
                }
                finally
                {
                    Assert.Equal(NoError, Delete(client, 3));
                    if (!other.HasExited) other.Kill();
                }
            }
        }

        [Fact]
        public void OutputPresets_SwitchTheModuleOffOnAndSoftOn()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                Assert.Equal(NoError, Create(client, 6));
                try
                {
                    Assert.Equal(NoError, client.Write(0x6921, 1, new byte[0]));
                    Assert.True(Fixture.Device.On && !Fixture.Device.SoftStart);
                    Assert.Equal(NoError, client.Write(0x6921, 0, new byte[0]));
                    Assert.False(Fixture.Device.On);
                    Assert.Equal(NoError, client.Write(0x6921, 2, new byte[0]));
                    Assert.True(Fixture.Device.On && Fixture.Device.SoftStart);
                }
                finally
                {
                    Assert.Equal(NoError, Delete(client, 6));
                }
            }
        }

        [Fact]
        public void StandardDialog_SwitchesTheModuleOn_AndHidingItSwitchesOffAndSaves()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                Assert.Equal(NoError, Create(client, 8));
                try
                {
                    var saves = Fixture.Device.Saves;
                    // language "de", a skipped byte, then the shorts user level 3, x, y, width and height
                    var show = new byte[] { (byte)'d', (byte)'e', 0, 3, 0, 10, 0, 10, 0, 200, 1, 100, 1 };
                    Assert.Equal(NoError, client.Write(0x8920, 1, show));
                    Assert.True(Fixture.Device.On);
                    Thread.Sleep(1000); // the dialog is on screen for a moment before it is hidden
                    // The labels show the module's values, also those equal to the sliders' starting positions.
                    var labels = FakeInput.WindowNames();
                    Assert.Contains("Frequency = 1000", labels);
                    Assert.Contains("Amplitude = 500", labels);
                    Assert.Contains("Ramp = 100", labels);
                    Assert.Contains("Waveform = 1", labels);

                    Assert.Equal(NoError, client.Write(0x8920, 2, new byte[0]));
                    Assert.False(Fixture.Device.On);
                    Assert.Equal(saves + 1, Fixture.Device.Saves);
                }
                finally
                {
                    Assert.Equal(NoError, Delete(client, 8));
                }
            }
        }

        [Fact]
        public void ExtendedDialog_SetsUpTheNetworkModuleOverUdp_WithTheTypedPassword()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                Assert.Equal(NoError, Create(client, 9));
                try
                {
                    // user level 7 at (100, 100), 458 x 335
                    var show = new byte[] { (byte)'d', (byte)'e', 0, 7, 0, 100, 0, 100, 0, 202, 1, 79, 1 };
                    Assert.Equal(NoError, client.Write(0x9920, 1, show));
                    Thread.Sleep(1000);
                    FakeInput.Click(100 + 385, 100 + 44); // the password field
                    Thread.Sleep(500);
                    FakeInput.Type("4711\r");
                    Thread.Sleep(500);
                    FakeInput.Click(100 + 386, 100 + 132); // the network part's Set button
                    for (var i = 0; i < 30 && Fixture.Device.LastConfiguration == null; i++) Thread.Sleep(100);

                    var packet = Fixture.Device.LastConfiguration;
                    Assert.Equal(new byte[] { 127, 0, 0, 1 }, packet.Skip(4).Take(4).ToArray());
                    Assert.Equal("4711", Encoding.ASCII.GetString(packet, 12, 4));
                    // line 1 after flags, the password and the gateway: RS-232, 8 bits, 1 stop bit, port 10001
                    Assert.Equal(0x4C, packet[20]);
                    Assert.Equal(10001, BitConverter.ToUInt16(packet, 24));
                    Assert.Equal(NoError, client.Write(0x9920, 2, new byte[0]));
                }
                finally
                {
                    Assert.Equal(NoError, Delete(client, 9));
                }
            }
        }

        [Fact]
        public void ExtendedDialog_SetsUpLineTwoOfTheNetworkModule_WithEvenParity()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                Assert.Equal(NoError, Create(client, 2));
                try
                {
                    var before = Fixture.Device.LastConfiguration;
                    var show = new byte[] { (byte)'d', (byte)'e', 0, 7, 0, 100, 0, 100, 0, 202, 1, 79, 1 };
                    Assert.Equal(NoError, client.Write(0x2920, 1, show));
                    Thread.Sleep(1000);
                    FakeInput.Click(100 + 386, 100 + 132); // the network part's Set button, password "0000"
                    for (var i = 0; i < 30 && Fixture.Device.LastConfiguration == before; i++) Thread.Sleep(100);

                    // line 2 follows line 1's 48 bytes: RS-232, 8 bits, even parity, 1 stop bit, port 10002
                    var packet = Fixture.Device.LastConfiguration;
                    Assert.Equal(10002, BitConverter.ToUInt16(packet, 72));
                    Assert.Equal(0x7C, packet[68]);
                    Assert.Equal(NoError, client.Write(0x2920, 2, new byte[0]));
                }
                finally
                {
                    Assert.Equal(NoError, Delete(client, 2));
                }
            }
        }

        [Fact]
        public void CreateSpecial_FailsWhenTheHelperEndsBeforeItConnects()
        {
            using (var client = new AdsClient(Fixture.RouterPort, 27000))
            {
                // The helper waits at its "Attach debugger" box; it is ended there.
                new Thread(() =>
                {
                    Process helper;
                    while ((helper = Helpers(7).FirstOrDefault()) == null) Thread.Sleep(100);
                    Thread.Sleep(500);
                    helper.Kill();
                }) { IsBackground = true }.Start();

                Assert.Equal(DeviceNotInitialized, client.Write(0x7000, 3, CreateData()));
                Assert.False(Fixture.Server.GetDevices().ContainsKey(7));
            }
        }

        [Fact]
        public void CreateSpecial_ForAnUnreachableDevice_AnswersAnError_AndFreesTheSlot()
        {
            // The helper waits 15 s for the device before the create fails: the PLC allows 30 s.
            using (var client = new AdsClient(Fixture.RouterPort, 27000, 30000))
            {
                // The discard port: nothing listens on it here.
                Assert.Equal(DeviceNotInitialized, Create(client, 4, 9));
                Assert.Equal(NoError, Create(client, 4));
                Assert.Equal(NoError, Delete(client, 4));
            }
        }

        private uint Create(AdsClient client, int slot, int? port = null)
        {
            using (FakeInput.PressReturnUntilDisposed())
                return client.Write((uint)slot * 0x1000, 3, CreateData(port));
        }

        /// <summary>Deletes the slot's device and waits until the server has freed the slot.</summary>
        private uint Delete(AdsClient client, int slot)
        {
            var result = client.Write((uint)slot * 0x1000, 2, new byte[0]);
            for (var i = 0; i < 50 && !FormFunctions.GetShownLogMessages().Any(l => l.LogMessage.StartsWith($"Device deleted. Slot:{slot} ")); i++)
                Thread.Sleep(100);
            Assert.False(Fixture.Server.GetDevices().ContainsKey((uint)slot));
            return result;
        }

        private byte[] CreateData(int? port = null) => ByteFunctions.ToByteArray(new CreateSpecialDeviceDataStruct
            { DeviceName = "PFCi100", IP = "127.0.0.1", Port = port ?? Fixture.Device.Port });

        /// <summary>The running helper programs of a slot.</summary>
        private static Process[] Helpers(int slot) => Process.GetProcesses().Where(p =>
        {
            try
            {
                return File.ReadAllText($"/proc/{p.Id}/cmdline").EndsWith($"Norlerex.PFCIWindow.XP.exe\0{slot}\0");
            }
            catch (Exception)
            {
                return false;
            }
        }).ToArray();
    }

    /// <summary>Key presses and clicks on the X display (XTest).</summary>
    internal static class FakeInput
    {
        /// <summary>Presses Return every half second until disposed: answers the helper's "Attach debugger" box.</summary>
        public static IDisposable PressReturnUntilDisposed()
        {
            var stop = new CancellationTokenSource();
            new Thread(() =>
            {
                var display = XOpenDisplay(null);
                var key = XKeysymToKeycode(display, (UIntPtr)0xFF0D);
                // The box is centred on the screen and takes keys while the pointer is over it.
                XTestFakeMotionEvent(display, -1, XDisplayWidth(display, 0) / 2, XDisplayHeight(display, 0) / 2, UIntPtr.Zero);
                while (!stop.IsCancellationRequested)
                {
                    Thread.Sleep(500);
                    if (stop.IsCancellationRequested) break;
                    XTestFakeKeyEvent(display, key, 1, UIntPtr.Zero);
                    XTestFakeKeyEvent(display, key, 0, UIntPtr.Zero);
                    XFlush(display);
                }

                XCloseDisplay(display);
            }) { IsBackground = true }.Start();
            return new Stopper(stop);
        }

        /// <summary>Disposing a CancellationTokenSource does not cancel it: this cancels it.</summary>
        private sealed class Stopper : IDisposable
        {
            private readonly CancellationTokenSource Stop;

            public Stopper(CancellationTokenSource stop) => Stop = stop;

            public void Dispose() => Stop.Cancel();
        }

        /// <summary>Types digits and "\r" (Return) where the pointer is.</summary>
        public static void Type(string keys)
        {
            var display = XOpenDisplay(null);
            foreach (var c in keys)
            {
                var key = XKeysymToKeycode(display, (UIntPtr)(c == '\r' ? 0xFF0D : c));
                XTestFakeKeyEvent(display, key, 1, UIntPtr.Zero);
                XTestFakeKeyEvent(display, key, 0, UIntPtr.Zero);
            }

            XCloseDisplay(display);
        }

        public static void Click(int x, int y)
        {
            var display = XOpenDisplay(null);
            XTestFakeMotionEvent(display, -1, x, y, UIntPtr.Zero);
            XTestFakeButtonEvent(display, 1, 1, UIntPtr.Zero);
            XTestFakeButtonEvent(display, 1, 0, UIntPtr.Zero);
            XCloseDisplay(display);
        }

        /// <summary>The names of all windows on the display: Mono's WinForms names each control's window after its text.</summary>
        public static List<string> WindowNames()
        {
            var names = new List<string>();
            var display = XOpenDisplay(null);
            AddNames(display, XDefaultRootWindow(display), names);
            XCloseDisplay(display);
            return names;
        }

        private static void AddNames(IntPtr display, IntPtr window, List<string> names)
        {
            if (XFetchName(display, window, out var name) != 0 && name != IntPtr.Zero)
            {
                names.Add(Marshal.PtrToStringAnsi(name));
                XFree(name);
            }

            if (XQueryTree(display, window, out _, out _, out var children, out var count) == 0) return;
            for (var i = 0; i < count; i++)
                AddNames(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), names);
            if (children != IntPtr.Zero) XFree(children);
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);

        [DllImport("libX11.so.6")]
        private static extern int XFree(IntPtr data);

        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);

        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XDisplayWidth(IntPtr display, int screen);

        [DllImport("libX11.so.6")]
        private static extern int XDisplayHeight(IntPtr display, int screen);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int isPress, UIntPtr delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, int isPress, UIntPtr delay);
    }
}

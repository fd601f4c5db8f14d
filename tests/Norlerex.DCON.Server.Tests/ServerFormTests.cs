using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norlerex.DCON.Server.Gui;
using Xunit;

namespace Norlerex.DCON.Server.Tests
{
    [Collection("Server")]
    public class ServerFormTests
    {
        private readonly ServerFixture Fixture;

        public ServerFormTests(ServerFixture fixture)
        {
            Fixture = fixture;
        }

        /// <summary>Needs DISPLAY (Xvfb).</summary>
        [Fact]
        public void ServerForm_ConnectsAfterLoad_ShowsTheLog_GoesOnAfterSettings_SavesALogFilter_AndOpensTheLogFolder()
        {
            Environment.SetEnvironmentVariable("ADS_ROUTER_PORT", ServerFixture.FreePort().ToString());
            var explorerLog = Path.Combine(Path.GetTempPath(), "dcon-explorer-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("EXPLORER_LOG", explorerLog);
            string[] shownLog = null;
            bool connected = false, errorsShown = true;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var form = new ServerForm(ServerFixture.AmsPort);
                    var timer = new System.Windows.Forms.Timer { Interval = 2000 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        connected = ServerForm.Server.IsConnected;
                        // The licence overview cannot open under Mono (no WPF): logged, and the program goes on.
                        ((ToolStripButton)Field(form, "toolStripButtonSettings")).PerformClick();
                        var log = (ListView)Field(form, "listViewLog");
                        shownLog = log.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                        ((CheckBox)Field(form, "checkBoxErrors")).Checked = false;
                        errorsShown = FormFunctions.ShowErrors;
                        try
                        {
                            ((ToolStripButton)Field(form, "toolStripButtonOpenLog")).PerformClick();
                        }
                        finally
                        {
                            form.Close();
                        }
                    };
                    timer.Start();
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            // The window registered its own server with the factory; the other tests use the fixture's.
            Norlerex.DCON.Server.Infrastructure.ASTFactory.RegisterADSServer(Fixture.Server);
            Norlerex.DCON.Server.Infrastructure.ServerFunctions.Server = Fixture.Server;

            Assert.Null(failure);
            Assert.True(connected);
            Assert.Contains("Server is connected to port 27000", shownLog);
            Assert.Contains(shownLog, line => line.StartsWith("[ServerForm] Licence window not shown"));
            Assert.False(errorsShown);
            Assert.Contains("\"ViewErrorLog\": false", File.ReadAllText(Program.ApplicationSettingsFile));
            // The Windows Explorer stand-in beside the program (stubs/explorer) was asked for the log folder.
            for (var wait = 0; wait < 50 && !File.Exists(explorerLog); wait++) Thread.Sleep(100);
            Assert.Equal(Path.Combine(Program.AppDataFolder, "log"), File.ReadAllText(explorerLog).Trim());
            File.Delete(explorerLog);
        }

        private static object Field(object target, string name) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}

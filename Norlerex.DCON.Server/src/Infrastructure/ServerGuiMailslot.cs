/*
 * Links the GUI and the service through two mailslots: one to send text to the service and one to
 * receive commands from it. The constructor creates the sending client, and StartIPCServer_GUI
 * runs a polling loop on a pool thread that turns connect and disconnect commands into state
 * changes on the form passed to SetGui. The loop and StopIPCServer_GUI coordinate only through two
 * static flags. Messages that arrive while no form is set are read and dropped.
 */
using Norlerex.Common;
using Norlerex.DCON.Server.Gui;
using System;
using System.Threading;

namespace Norlerex.DCON.Server.Infrastructure
{
    internal class ServerGuiMailslot
    {
        private static string MailSlotName = "Norlerex.DCON.Server.GUI";
        private static string MailSlotNameService = "Norlerex.DCON.Server.Service";

        public ServerGuiMailslot()
        {
            // The client is static but only created here, so SendMessage_Gui does nothing until an
            // instance has been constructed.
            ServerGuiMailslot.GuiClient = new MailslotClient(MailSlotNameService);
        }

        /// <summary>
        /// Received commands are compared as int values; only Connect and Disconnect are acted on
        /// by the loop.
        /// </summary>
        public enum MailSlotCommand
        {
            CMD_Message = 0,
            CMD_Connect = 10,
            CMD_Disconnect = 20,
            CMD_ExitGUI = 40,
            CMD_StartService = 100,
            CMD_StopService = 110
        }
        
        static bool isCancellationRequested;

        private static ServerForm theGUIForm;
        
        #region IPCServer
        private static bool IPCServerRunning;
        private static MailslotClient GuiClient = null;

        public static void SetGui(ServerForm gui)
        {
            ServerGuiMailslot.theGUIForm = gui;
        }

        public static void SendMessage_Gui(string message)
        {
            // A missing client makes this a silent no-op, while a send that fails throws.
            if (ServerGuiMailslot.GuiClient != null && !ServerGuiMailslot.GuiClient.SendMessage(message))
                throw new Exception("GuiClient Message could not be sent to ServiceServer");
        }

        /// <summary> Stops the Server.
        /// </summary>
        public static void StopIPCServer_GUI()
        {
            // Polls every 10 ms until the loop clears IPCServerRunning, then resets the flag so a
            // later start can run; if no loop is running, the do-while still sleeps once and
            // returns.
            isCancellationRequested = true;
            do  //wait till the server has finished
            {
                Thread.Sleep(10);
            } while (IPCServerRunning);
            isCancellationRequested = false;
        }

        /// <summary> Starts the mailslot server for the GUI.
        /// </summary>
        public static void StartIPCServer_GUI()
        {
            // IPCServerRunning is only set once the pool thread has opened the mailslot.
            if (IPCServerRunning) //start server only once
                return;

            ThreadPool.QueueUserWorkItem(a =>
            {
                try
                {
                    using (var server = new MailslotServer(MailSlotName))
                    {
                        IPCServerRunning = true;
                        // The flag is checked once per pass, after the read and the 250 ms pause,
                        // so a stop takes effect only at the end of the current pass.
                        while (!isCancellationRequested)
                        {
                            MailData mess = server.GetNextDataMessage();
                            // Messages Handling
                            if (mess != null && theGUIForm != null)
                            {
                                switch (mess.command)
                                {
                                    case (int)MailSlotCommand.CMD_Connect: theGUIForm.IPC_SetConnectedState(true); break;
                                    case (int)MailSlotCommand.CMD_Disconnect: theGUIForm.IPC_SetConnectedState(false); break;
                                    default: break;
                                }
                            }

                            Thread.Sleep(250);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Cleared even when opening or reading throws, so StopIPCServer_GUI does not
                    // wait forever after the loop dies.
                    IPCServerRunning = false;
                }
            });
        }
        #endregion

    }
}

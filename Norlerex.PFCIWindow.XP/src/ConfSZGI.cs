/*
 * Configures a networked device in one of two ways. EthSequence fills a ConfigViaEth object with
 * the new address, a password of at most four characters, a zero gateway and settings for two
 * serial channels, then sends it to the configured address; DoWork runs it on a background thread
 * and arms a three-second timer that aborts that thread. Sequenz instead opens a TCP link and
 * walks a text setup menu, pairing each SafeRead prompt wait with a SafeWrite answer in a fixed
 * order. The Set handlers and setPW update the answer fields, and all but SetIPAdresse also copy
 * the value into the shared DCollection.
 */
#region

using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norlerex.Common;
using Norlerex.IPCLib;

#endregion

namespace Norlerex.ADS.PFCI
{
    internal sealed class ConfSZGI : IDisposable
    {
        /// <summary>
        /// Built in the constructor for Config_IPAdresse; EthSequence fills its fields and sends
        /// it.
        /// </summary>
        private ConfigViaEth CVE;
        private System.Windows.Forms.Timer Timerout;
        private Thread Worker;
        // *-****-*-*
        // Variables
        // *-****-*-*
        private TCPIP ConfCom;
        private int answer;
        private PFCI _PFCI;
        /// <summary>
        /// Sent in the menu as the host-part bit count, while EthSequence sets hostBits to 8 on its
        /// own.
        /// </summary>
        private const int SUBNET = 16;
        internal string IPAdresse = "10\n10\n25\n7";
        internal string Gateway = "0\n0\n0\n0";
        internal string DNSAdresse = "0\n0\n0\n0";
        /// <summary>
        /// These mode values are written in hex form through ByteFunctions.Hex; FLOW, DISCONMODE
        /// and FLUSHMODE are never assigned here, so they go out as 0.
        /// </summary>
        private const int IFMode = 76;
        private int FLOW;
        /// <summary>
        /// The first serial channel listens on Port and the second on Port + 1, e.g. 10001 and
        /// 10002; both are cast to UInt16, so only the low 16 bits survive.
        /// </summary>
        internal int Port = 10001;
        /// <summary>
        /// EthSequence rejects values longer than four characters; Sequenz replaces this with
        /// "0000" before it sends anything.
        /// </summary>
        internal string Password = "0";
        private int CONMODE = 198;
        private int DISCONMODE;
        private int FLUSHMODE;
        private bool IsDisposed;

        // *-*****-*
        // Constructor
        // *-*****-*
        public ConfSZGI(PFCI topPFCI)
        {
            _PFCI = topPFCI;
            // The target address is read once here; sendToDevice reads Config_IPAdresse again at
            // send time.
            CVE = new ConfigViaEth(_PFCI.DCollection.Config_IPAdresse);
        }

        internal void EthSequence()
        {
            IPAddress newIp = IPAddress.Parse(_PFCI.DCollection.Com_IP);
            CVE.NewIP = BitConverter.ToUInt32(newIp.GetAddressBytes(), 0);
            CVE.hostBits = 8;
            CVE.keepAlive = 45;
            // The check comes after NewIP is set but before anything is sent, so an overlong
            // password logs an error and leaves the device untouched; non-ASCII characters are
            // encoded as '?'.
            if (Password.Length <= 4)
            {
                CVE.password = Encoding.ASCII.GetBytes(Password);
            }
            else
            {
                FormFunctions.LoggerItemAddEx("Password is too long (Max 4 characters)", LogMessageType.Error);
                return;
            }

            // This path always sends a zero gateway and does not use the Gateway field.
            IPAddress gateway = IPAddress.Parse("0.0.0.0");
            CVE.Gateway = BitConverter.ToUInt32(gateway.GetAddressBytes(), 0);
            //Port 1 Stuff
            CVE.Port1.MySBitCount = Serial_BitCount.Bit8;
            CVE.Port1.MySStopBits = Serial_StopBits.StopBit1;
            CVE.Port1.MySMode = Serial_Mode.RS_232C;
            CVE.Port1.MySParity = Serial_Parity.NoParity;
            CVE.Port1.MySBaudrate = Serial_BaudRate.Baud38400;
            CVE.Port1.MySFlow = Serial_Flow.NoFlowControl;
            CVE.Port1.localPort = (UInt16) Port;
            CVE.Port1.remoteIP = 0;
            CVE.Port1.remotePort = 0;
            CVE.Port1.MySAcceptMode = Serial_AcceptMode.Always_Accept;
            CVE.Port1.MySResponse = Serial_Response.No_Response;
            CVE.Port1.MySStartup = Serial_StartUp.NO_ActiveStartUP;
            CVE.Port1.MySEcho = Serial_Echo.No_Echo;
            CVE.Port1.MySConfBits = Serial_ConfBits.Dis_Hard_discon;
            CVE.Port1.TimeOutMinutes = 0;
            CVE.Port1.TimeOutSecconds = 0;
            CVE.Port1.sendCharacter01 = 0;
            CVE.Port1.sendCharacter02 = 0;
            CVE.Port1.MySFlushIn = Serial_FlushIn.nothing;
            CVE.Port1.MySFlushOut = Serial_FlushOut.nothing;
            CVE.Port1.MySForceTrans = Serial_ForceTrans.T12ms;
            CVE.Port1.MySPackung = Serial_Packung.None;
            //Port 2 Stuff
            CVE.Port2.MySBitCount = Serial_BitCount.Bit8;
            CVE.Port2.MySStopBits = Serial_StopBits.StopBit1;
            CVE.Port2.MySMode = Serial_Mode.RS_232C;
            // Port2 differs from Port1 only in its even parity and its local port.
            CVE.Port2.MySParity = Serial_Parity.EvenParity;
            CVE.Port2.MySBaudrate = Serial_BaudRate.Baud38400;
            CVE.Port2.MySFlow = Serial_Flow.NoFlowControl;
            CVE.Port2.localPort = (UInt16) (Port + 1);
            CVE.Port2.remoteIP = 0;
            CVE.Port2.remotePort = 0;
            CVE.Port2.MySAcceptMode = Serial_AcceptMode.Always_Accept;
            CVE.Port2.MySResponse = Serial_Response.No_Response;
            CVE.Port2.MySStartup = Serial_StartUp.NO_ActiveStartUP;
            CVE.Port2.MySEcho = Serial_Echo.No_Echo;
            CVE.Port2.MySConfBits = Serial_ConfBits.Dis_Hard_discon;
            CVE.Port2.TimeOutMinutes = 0;
            CVE.Port2.TimeOutSecconds = 0;
            CVE.Port2.sendCharacter01 = 0;
            CVE.Port2.sendCharacter02 = 0;
            CVE.Port2.MySFlushIn = Serial_FlushIn.nothing;
            CVE.Port2.MySFlushOut = Serial_FlushOut.nothing;
            CVE.Port2.MySForceTrans = Serial_ForceTrans.T12ms;
            CVE.Port2.MySPackung = Serial_Packung.None;
            CVE.prepareSend();
            CVE.sendToDevice(_PFCI.DCollection.Config_IPAdresse);
        }

        internal void Sequenz()
        {
            // The Connected handler is empty; one-byte buffers and NoDelay push each short menu
            // answer out at once instead of letting it wait to be batched.
            ConfCom = new TCPIP(_PFCI.DCollection.Config_IPAdresse,
                _PFCI.DCollection.Config_Port);
            ConfCom.Connected += ConfCom_connected;
            ConfCom.Client.SendBufferSize = 1;
            ConfCom.Client.ReceiveBufferSize = 1;
            ConfCom.Client.NoDelay = true;
            // This path ignores any password from setPW and any address from SetIPAdresse, taking
            // the address from DCollection instead.
            Password = "0000";
            IPAdresse = _PFCI.DCollection.Config_IPAdresse.Replace(".", "\n");
            // Polls with no time limit until the socket reports a connection.
            while (!ConfCom.Client.Client.Connected)
            {
                Thread.Sleep(15);
            }

            // Each answer is sent only after its prompt text has arrived, so the order of these
            // pairs must match the order in which the device asks.
            SafeRead("Password");
            SafeWrite(Password);

            SafeRead("Enter for Setup");
            SafeWrite("\n\r");

            //Main Menu
            SafeRead("Your choice");
            // "Your choice" is answered three times: "0" leads to the general parameters, "1" to
            // the line parameters and "9" comes last.
            SafeWrite("0\n");
            //General parameter
            SafeRead("IP Address");
            SafeWrite(IPAdresse + "\n");
            SafeRead("Set Gateway IP Address");
            // Yes/no answers go out as a single letter without a line feed, unlike the numeric
            // entries.
            SafeWrite("Y");
            SafeRead("Gateway IP addr");
            SafeWrite(Gateway + "\n");

            SafeRead("Netmask: Number of Bits for Host Part");
            SafeWrite(ByteFunctions.BtoS(SUBNET) + "\n");
            SafeRead("Set DNS Server IP addr");
            SafeWrite("Y");
            SafeRead("DNS Server IP addr");
            SafeWrite(DNSAdresse + "\n");
            SafeRead("Change Telnet/Web Manager password");
            SafeWrite("N");
            SafeRead("Your choice");
            SafeWrite("1\n");
            //Line1 parameter
            SafeRead("Baudrate");
            SafeWrite("38400\n");
            SafeRead("I/F Mode");
            SafeWrite(ByteFunctions.Hex(IFMode) + "\n");
            SafeRead("Flow");
            SafeWrite(ByteFunctions.Hex((byte) FLOW) + "\n");
            SafeRead("Port No ");
            SafeWrite(Port + "\n");
            SafeRead("ConnectMode");
            SafeWrite(ByteFunctions.Hex((byte) CONMODE) + "\n");
            SafeRead("Send '+++' in Modem Mode");
            SafeWrite("N");
            SafeRead("Show IP addr after 'RING'");
            SafeWrite("N");
            SafeRead("Auto increment source port");
            SafeWrite("N");
            SafeRead("Remote IP Address");
            SafeWrite("0\n0\n0\n0\n");
            SafeRead("Remote Port");
            SafeWrite("0\n");
            SafeRead("DisConnMode");
            SafeWrite(ByteFunctions.Hex((byte) DISCONMODE) + "\n");
            SafeRead("FlushMode");
            SafeWrite(ByteFunctions.Hex((byte) FLUSHMODE) + "\n");
            SafeRead("DisConnTime");
            SafeWrite("00\n00\n");
            SafeRead("SendChar 1");
            SafeWrite("00\n");
            SafeRead("SendChar 2");
            SafeWrite("00\n");
            SafeRead("Your choice");
            SafeWrite("9\n");
            //Menu Setup completed

            ConfCom.Client.GetStream().Close();
            while (ConfCom.Client.Client.Connected)
            {
                Thread.Sleep(20);
            }

            ConfCom.Client.Close();
            ConfCom = null;
        }

        private static void ConfCom_connected()
        {
        }


        /// <summary>
        /// Runs the same dialogue on an existing ConfCom without creating or awaiting a connection,
        /// using the current Password and IPAdresse; it answers SendChar 2 with a bare line feed,
        /// shows a message box and detaches the handler before clearing ConfCom.
        /// </summary>
        public void seq()
        {
            SafeRead("Password");
            SafeWrite(Password);

            SafeRead("Enter for Setup");
            SafeWrite("\n\r");

            // Main Menu ****
            SafeRead("Your choice");
            SafeWrite("0\n");
            // general parameter ****
            SafeRead("IP Address");
            SafeWrite(IPAdresse + "\n");
            SafeRead("Set Gateway IP Address");
            SafeWrite("Y");
            SafeRead("Gateway IP addr");
            SafeWrite(Gateway + "\n");
            SafeRead("Netmask: Number of Bits for Host Part");
            SafeWrite(ByteFunctions.BtoS(SUBNET) + "\n");
            SafeRead("Set DNS Server IP addr");
            SafeWrite("Y");
            SafeRead("DNS Server IP addr");
            SafeWrite(DNSAdresse + "\n");
            SafeRead("Change Telnet/Web Manager password");
            SafeWrite("N");
            SafeRead("Your choice");
            SafeWrite("1\n");
            // Line1 parameter ****
            SafeRead("Baudrate");
            SafeWrite("38400\n");
            SafeRead("I/F Mode");
            SafeWrite(ByteFunctions.Hex(IFMode) + "\n");
            SafeRead("Flow");
            SafeWrite(ByteFunctions.Hex((byte) FLOW) + "\n");
            SafeRead("Port No ");
            SafeWrite(Port + "\n");
            SafeRead("ConnectMode");
            SafeWrite(ByteFunctions.Hex((byte) CONMODE) + "\n");
            SafeRead("Send '+++' in Modem Mode");
            SafeWrite("N");
            SafeRead("Show IP addr after 'RING'");
            SafeWrite("N");
            SafeRead("Auto increment source port");
            SafeWrite("N");
            SafeRead("Remote IP Address");
            SafeWrite("0\n0\n0\n0\n");
            SafeRead("Remote Port");
            SafeWrite("0\n");
            SafeRead("DisConnMode");
            SafeWrite(ByteFunctions.Hex((byte) DISCONMODE) + "\n");
            SafeRead("FlushMode");
            SafeWrite(ByteFunctions.Hex((byte) FLUSHMODE) + "\n");
            SafeRead("DisConnTime");
            SafeWrite("00\n00\n");
            SafeRead("SendChar 1");
            SafeWrite("00\n");
            SafeRead("SendChar 2");
            SafeWrite("\n");
            SafeRead("Your choice");
            SafeWrite("9\n");

            //Menu Setup completed

            ConfCom.Client.GetStream().Close();
            while (ConfCom.Client.Client.Connected)
            {
                Thread.Sleep(20);
            }

            MessageBox.Show("Done");
            ConfCom.Client.Close();
            ConfCom.Connected -= ConfCom_connected;
            ConfCom = null;
        }

        /// <summary>
        /// Each call starts with an empty buffer and drains everything available, so text that
        /// arrives after the prompt within the same read is consumed here and never seen by the
        /// next call; callers ignore the returned text.
        /// </summary>
        internal string SafeRead(string search)
        {
            string resultS = "";
            int resultI = -1;
            // This loops until the prompt text turns up, with no time limit. If the link drops
            // before the prompt arrives, the loop ends and returns what was read so far.
            while ((resultI == -1) && ConfCom.Client.Client.Connected)
            {
                while ((ConfCom.Client.Client.Available == 0) && ConfCom.Client.Client.Connected)
                {
                    Thread.Sleep(10);
                }

                while ((ConfCom.Client.Client.Connected) &&
                       (ConfCom.Client.Client.Available > 0))
                {
                    resultS += ByteFunctions.BarraytoS(ConfCom.ReadNet());
                }

                // The match is case-insensitive and may sit anywhere in the gathered text, e.g.
                // "your choice" matches "...Your Choice ?".
                resultI = resultS.IndexOf(search,
                    StringComparison.InvariantCultureIgnoreCase);
            }

            return resultS;
        }

        /// <summary>
        /// Unlike the string overload, this one waits for a connection before writing.
        /// </summary>
        internal void SafeWrite(byte[] Data)
        {
            while (!ConfCom.Client.Client.Connected)
            {
                Thread.Sleep(10);
            }

            ConfCom.WriteNet(Data);
        }

        internal void SafeWrite(string text)
        {
            byte[] Data = ByteFunctions.StoBarray(text);
            ConfCom.WriteNet(Data);
        }


        /// <summary>
        /// Changes only the local field, not DCollection, and Sequenz overwrites it.
        /// </summary>
        public void SetIPAdresse(object sender, string Arg)
        {
            IPAdresse = Arg.Replace(".", "\n");
        }

        public void SetGateway(object sender, string Arg)
        {
            Gateway = Arg.Replace(".", "\n");
            _PFCI.DCollection.Config_Gateway = Arg;
        }

        public void SetDNSAdresse(object sender, string Arg)
        {
            DNSAdresse = Arg.Replace(".", "\n");
            _PFCI.DCollection.Config_DNSAdresse = Arg;
        }

        public void SetPORT(object sender, string Arg)
        {
            // Convert.ToInt32 throws on text that is not an integer, leaving Port and Com_PORT
            // unchanged.
            Port = Convert.ToInt32(Arg);
            _PFCI.DCollection.Com_PORT = Port;
        }

        /// <summary>
        /// The timer is a Windows Forms timer, so its Tick runs only if this is called on a thread
        /// with a message loop; it fires after 3000 ms whether or not EthSequence has finished.
        /// </summary>
        public void DoWork()
        {
            Timerout = new System.Windows.Forms.Timer
            {
                Interval = 3000
            };
            Timerout.Tick += Timeout_Tick;
            Worker = new Thread(EthSequence)
            {
                Name = "PFCi.ConfSZGI.EthSequence",
                IsBackground = true
            };
            Worker.Start();
            Timerout.Enabled = true;
        }

        public void setPW(object sender, string strVal)
        {
            Password = strVal;
            _PFCI.DCollection.Config_Password = strVal;
        }

        private void Timeout_Tick(object sender, EventArgs e)
        {
            // Disabling the timer makes this run once per DoWork call; aborting a thread that has
            // already ended has no effect.
            Worker.Abort();
            Timerout.Enabled = false;
        }

        ~ConfSZGI()
        {
            // Dispose(false) returns at once, so the members are released only through Dispose().
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing || IsDisposed)
            {
                return;
            }

            // The PFCI passed to the constructor is disposed along with this object, so the caller
            // must not use it afterwards.
            CVE?.Dispose();
            Timerout?.Dispose();
            ConfCom?.Dispose();
            _PFCI?.Dispose();
            IsDisposed = true;
        }
    }
}

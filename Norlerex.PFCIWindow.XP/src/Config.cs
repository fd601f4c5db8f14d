using System.Linq;

namespace Norlerex.ADS.PFCI
{
    /// <summary>
    /// Hostlist and SendImediateAfterSendChars share 0x20, so they are told apart only by which
    /// setting byte they go into.
    /// </summary>
    enum Const
    {        // definitions for C.Packing and C.Echo
        enablePacking = 0x80,
        SendImediateAfterSendChars = 0x20,    // send Ethernet pack after 1, 5, 50 or 5000 uS on no character to send
        TwoByteSequence = 0x10,

        Hostlist = 0x20,
    }
    /// <summary>
    /// RX clear flags sit in the high nibble and TX clear flags in the low nibble, so both can be
    /// ORed into one byte.
    /// </summary>
    enum ConfigSGI_1_2_Channel_FlushMode
    {
        IN_CLR_init_DtN = 0x10,   // clean RX-chain if modem turns active
        IN_CLR_init_NtD = 0x20, // clean RX-chain if modem turns inactive
        IN_CLR_Discon = 0x40,    // clean RX-chain at every disconnect
        OUT_CLR_init_DtN = 0x01,  // clean TX-chain if modem turns active
        OUT_CLR_init_NtD = 0x02, // clean TX-chain if modem turns inactive
        OUT_CLR_Discon = 0x08,     // clean TX-chain at every disconnect
        ALT_PKGC_EN = 0x80,     // enables an alternative packing
        Nothing = 0x00
    }
    /// <summary>
    /// Mode, bit count, parity and stop bits occupy separate bits and are ORed into one byte; e.g.
    /// RS-232, 8 bits, no parity, one stop bit gives 0x4C.
    /// </summary>
    enum ConfigSGI_1_2_Channel_IF
    {
        //Mode 
        RS_232C = 0x00,
        RS_422_485 = 0x01,
        RS_485_2W = 0x02,
        //Format
        Bit7 = 8,
        Bit8 = 12,
        NoParity = 0,
        EvenParity = 0x30,
        OddParity = 0x10,
        NoStopBit = 0x00,
        StopBit1 = 0x40,
        StopBit2 = 0xc0,
    }
    enum ConfigSGI_1_2_Channel_FLOW
    {
        NoFlowControl = 0x00,
        XON_XOFF = 0x01,
        RTS_CTS = 0x02,
        XON_XOFF_PASS_CHAR = 0x05,
    }
    /// <summary>
    /// Accept mode, response and startup values use separate bit ranges and are combined; the modem
    /// emulator values overlap startup ones and belong in a different setting.
    /// </summary>
    enum ConfigSGI_1_2_Channel_ConMode
    {
        Never_accept_Incoming = 0x00,   // ignore any request to connect (i.e. used by accept mode TCP)
        Accept_w_Modem_c = 0x40, // acccept, if modem asserted (i.e. used by accept mode TCP)
        Always_Accept = 0xc0, // if disconnected, accept any incoming request
        No_Response = 0x00,

        Char_Respons = 0x10,       // if disconnected, send a response character to sender
        NO_ActiveStartUP = 0x00, // no automatic startup method
        W_ANY_CHAR_StartUP = 0x01,   // wait for any character from DTE before trying to connect
        W_ModeControl = 0x02, // wait for mode control pin before trying to connect
        W_Spec_StartChar = 0x03, // wait for specific character from DTE before trying to connect
        Man_Con_Startup = 0x04, // startup connection manually (not recommended in TCP or UDP mode)
        Autostart = 0x05, // startup connection automaticly
        Hostlist = 0x20, // enables autoconnect to hosts of hostlist
        DirectedUDP = 0x0c,

        // ModemEmulatorSettings
        No_Echo = 0x06,
        DataEcho_ModemResp_NUM = 0x17,
        DataEcho_ModemResp_VERB = 0x16,
        ModemResp_NUM = 0x11,
        ModemResp_VERB = 0x10
    }
    /// <summary>
    /// Several members are zero and mean only that a flag is left clear, so testing them with
    /// HasFlag is always true.
    /// </summary>
    enum ConfigSGI_1_2_Channel_DisConMode
    {
        Discon_Modem_NAssert = 0x80, // disconnect (not recomm for UDP or TCP_SRV)
        Ignore_Modem = 0X00, // don't monitor modem signals

        Telnet_Terminal_Setup = 0x40, // enables automatic transmission of terminal settings for telnet sessions
        Chan_Port_PW = 0x10, // use password prompt for telnet and SSH sessions
        Hard_discon = 0x00, // 0 pulls pin low for 150 mS
        Dis_Hard_discon = 0x08, // disable pin pull low
        SLED_OFF_w_Con = 0x01, // LED ON w connection, else OFF
        Discon_EOT = 0x20, // signal disconnect character
        NoChange = 0

    }
    enum ConfigSGI_0_SERVER_IP // first byte in UP32
    {
        AUTOIP = 1,
        DHCP = 2, // dynamic host
        BootP = 4,
    }
    /// <summary>
    /// Values count host bits, not prefix length; ClassA is 24 because eight bits are network bits.
    /// </summary>
    enum ConfigSGI_0_SERVER_SUBNET // second byte in UP32
    {
        NoChange = 0,  // for AutoIp
        ClassA = 24, // num bits in IP, rest of subnet
        ClassB = 16,
        ClassC = 8
    }
}

using System.Linq;

namespace Norlerex.ADS.PFCI
{
    enum Serial_Echo
    {
        /// <summary>
        /// These echo values differ from the same-named ones in ConfigSGI_1_2_Channel_ConMode, so
        /// the two enums must not be mixed.
        /// </summary>
        No_Echo = 6,
        DataEcho_ModemResp_NUM=23,
        DataEcho_ModemResp_VERB=22,
        ModemResp_NUM=15,
        ModemResp_VERB=14,
    }
    /// <summary>
    /// Member order is not value order; the number selects a timeout code, not milliseconds.
    /// </summary>
    enum Serial_ForceTrans
    {
        T250ms = 2,
        T12ms = 0, // until 8 bytes and 512 Bytes
        T52ms = 1,
        T5000ms=3,
        

    }
    /// <summary>
    /// Out-flags use the low nibble and in-flags the high nibble, so both can be ORed into one
    /// flush byte.
    /// </summary>
    enum Serial_FlushOut
    {
        nothing = 0,
        Active = 0x01,
        Passive = 0x02,
        Disconnect = 0x04,
    }
    enum Serial_FlushIn
    {
        nothing=0,
        Active = 0x10,
        Passive = 0x20,
        Disconnect = 0x40,
    }
    enum Serial_StartUp
    {
        NO_ActiveStartUP = 0, // no automatic startup method
        W_ANY_CHAR_StartUP = 0x01,   // wait for any character from DTE before trying to connect
        W_ModeControl =0x02, // wait for mode control pin before trying to connect
        W_Spec_StartChar =0x03, // wait for specific character from DTE before trying to connect
        Man_Con_Startup= 0x04, // startup connection manually (not recommended in TCP or UDP mode)
        Autostart =0x05, // startup connection automaticly
        DirectedUDP = 0x0C,
    }
    enum Serial_Packung
    {
        None = 0,
        One = 4,
        Two = 8
    }
    enum Serial_StopBits
    {
        NoStopBit = 0x00,
        StopBit1 = 0x40, // one stop bit
        StopBit2 = 0xc0, // two stop bit
    }
    enum Serial_Parity
    {
        NoParity = 0x00,
        EvenParity = 0x30,
        OddParity = 0x10,
    }
    /// <summary>
    /// Bit7 and Bit8 both contain 0x08, so setting Bit8 over Bit7 must replace the value rather
    /// than OR it.
    /// </summary>
    enum Serial_BitCount
    {
        Bit7 = 8,
        Bit8 = 12,
    }
    enum Serial_Mode
    {
        RS_232C = 0x00,
        RS_422_485 = 0x01,
        RS_485_2W = 0x02
    }
    enum Serial_Flow
    {
        NoFlowControl = 0x00,
        XON_XOFF = 0x01,
        RTS_CTS = 0x02,
        XON_XOFF_PASS_CHAR =0x05,
    }
    enum Serial_Response
    {
        No_Response=0,     // if disconnected, no response character to sender
        Char_Respons =0x10,       // if disconnected, send a response character to sender
    }
    enum Serial_AcceptMode
    {
        Never_accept_Incoming = 0x00,   // ignore any request to connect (i.e. used by accept mode TCP)
        Accept_w_Modem_c = 0x40, // acccept, if modem asserted (i.e. used by accept mode TCP)
        Always_Accept = 0xc0, // if disconnected, accept any incoming request
    }
    /// <summary>
    /// The values are device rate codes and not in speed order; 38400 is code 0, so an unset byte
    /// selects it.
    /// </summary>
    enum Serial_BaudRate
    {
        Baud38400 = 0,
        Baud1200 = 5,
        Baud600 = 6,
        Baud300 = 7,
        Baud2400 = 4,
        Baud4800 = 3,
        Baud9600 = 2,
        Baud230400 = 10,
        Baud115200 = 8,
        Baud921600 = 12,
        Baud460800 = 11,
    }
    //Backup , weil man beim Disconnect nach dem LED umschaltet auf Con wieder zurück gesetzt wird auf einen wert, wie wo oben konfiguriert
    enum Serial_ConfBits
    {
        Ignore_Modem = 0,// keine Prüfung ob modem aktiv wenn connected
        Hard_discon = 0,// Modem low eine Zeit lang
        NoChange = 0, // for AutoIp
        SLED_OFF_w_Con = 0x01, // LED ON w connection, else OFF
        Dis_Hard_discon = 0x08, // disable pin pull low
        Chan_Port_PW = 0x10, // use password prompt for telnet and SSH sessions
        Discon_EOT = 0x20, // signal disconnect character
        Telnet_Terminal_Setup = 0x40, // enables automatic transmission of terminal settings for telnet sessions
        Discon_Modem_NAssert = 0x80, // disconnect (not recomm for UDP or TCP_SRV)
        

    }
}

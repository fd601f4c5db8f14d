namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// ADFS Beckhoff Parameter Types
    /// </summary>
    public enum ADFSBeckhoffTypes : int
    {
        /// <summary>
        /// Boolean
        /// </summary>
        BOOL = 0,

        /// <summary>
        /// Byte
        /// </summary>
        BYTE = 1,

        /// <summary>
        /// Twobyte Type
        /// </summary>
        WORD = 2,

        /// <summary>
        /// Four Byte Type
        /// </summary>
        DWORD = 3,

        /// <summary>
        /// signed char
        /// </summary>
        SINT = 4,

        /// <summary>
        /// unsigned char
        /// </summary>
        USINT = 5,

        /// <summary>
        /// Int16
        /// </summary>
        INT = 6,       //!< signed 16 bit value                ANSI: short int

        /// <summary>
        /// Int16
        /// </summary>
        INT16 = 6,       //!< signed 16 bit value                ANSI: short int

        /// <summary>
        /// Unsigned Int
        /// </summary>
        UINT = 7,      //!< unsigned 16 bit value              ANSI: unsigned short int

        /// <summary>
        /// Int32
        /// </summary>
        DINT = 8,      //!< signed 32 bit value                ANSI: int

        /// <summary>
        /// Unsigned 32
        /// </summary>
        UDINT = 9,     //!< unsigned 32 bit value              ANSI: unsigned int

        /// <summary>
        /// Real Value
        /// </summary>
        REAL = 10,     //!< 32 bit real value   ANSI: float

        /// <summary>
        /// Long Real, double
        /// </summary>
        LREAL = 11,    //!< 64 bit real value   ANSI: double

        /// <summary>
        /// String
        /// </summary>
        STRING = 12,   //!< zero terminated string (max. 80 characters + 0x00/NUL)

        /// <summary>
        /// Signed Time
        /// </summary>
        TIME = 13,     //!< signed 32 bit value   ANSI: time_t

        /// <summary>
        /// Date
        /// </summary>
        DATE = 14,     //!< unsigned 32 bit value   ANSI: time_t

        /// <summary>
        /// Date and Time
        /// </summary>
        DATE_AND_TIME = 15//!< unsigned 32 bit value   ANSI: time_t
    }
}

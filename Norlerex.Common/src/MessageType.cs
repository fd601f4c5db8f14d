/*
 * Gives message severities integer codes and turns a code back into its name; GetMessageTypeString
 * maps each defined code to a label and any other number to "Unknown".
 */
using System.Data.SqlClient;
using System.Xml.XPath;

namespace Norlerex
{
	public struct MessageType
    {
        /// <summary>
        /// These are static readonly fields, not constants, so the switch below repeats their
        /// numbers; changing a value here needs the matching case changed too.
        /// </summary>
        public static readonly int Debug = 0;
        public static readonly int Information = 1;
        public static readonly int Warning = 2;
        public static readonly int Error = 3;
        public static readonly int OK = 4;
        public static readonly int unknown = 99;

        public static string GetMessageTypeString(int t)
        {
            string c = "";
            switch (t)
            {
                case 0:
                    c = "Debug";
                    break;
                case 1:
                    c = "Information";
                    break;
                case 2:
                    c = "Warning";
                    break;
                case 3:
                    c = "Error";
                    break;
                case 4:
                    c = "OK";
                    break;
                case 99:
                    c = "Unknown";
                    break;
                // An undefined code such as 7 or -1 returns "Unknown", the same text as code 99.
                default:
                    c = "Unknown";
                    break;
            }

            return c;
        }

	}
}

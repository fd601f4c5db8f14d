/*
 * Holds one device's settings as an XML-serializable set of public fields: the connection address
 * and port, configuration address data, and min/max limits with their defaults. PFCI fills the
 * address fields in init, overwrites the limits from device queries and sends them back when
 * saving.
 */
using System;
using System.Xml.Serialization;

namespace Norlerex.ADS.PFCI
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.norlerex.com/ADS/PFCi100")]
    [XmlRoot(Namespace = "http://www.norlerex.com/ADS/PFCi100", IsNullable = false)]
    internal class DataCollection
    {
        public String Com_IP;
        public int Com_PORT = 10001;
        public String Config_IPAdresse;
        public int Config_Port = 9999;
        public String Config_Gateway = "0.0.0.0";
        public String Config_DNSAdresse = "0.0.0.0";
        public String Config_Password = "0000";

        public int FMin = 750;
        public int FMax = 2500;
        public int AMin;
        public int AMax = 1000;

        public int RMin = 5;
        public int RMax = 1000;
        public bool LoadRegulation;
        public bool SanftStart;
    }
}

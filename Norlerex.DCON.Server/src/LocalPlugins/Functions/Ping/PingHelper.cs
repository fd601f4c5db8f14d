using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.Ping
{
    /// <summary>
    /// This class handles the ICMP Ping function
    /// </summary>
    public static class PingHelper
    {
        private static readonly byte[] Buffer = CreateIcmpBuffer();
        private static readonly PingOptions PingOptions = new PingOptions { DontFragment = true };

        /// <summary>
        ///  Sends pings to a remote ip address and returns the count and round trip times
        /// </summary>
        /// <param name="remoteAddress">ip address as string to destination</param>
        /// <param name="count">number of pings</param>
        /// <param name="timeout">time to wait for a answer in ms</param>
        /// <returns></returns>
        public static string PingIp(string remoteAddress, ushort count, ushort timeout)
        {

            if (count < 1)
            {
                throw new System.ArgumentException("Ping Count should be greater than zero.");
            }

            var pingResultList = new List<string>();

            for (int i = 0; i < count; i++)
            {
                FetchRoundTripTime(remoteAddress, timeout, pingResultList);
            }

            return string.Join(",", pingResultList);
        }

        /// <summary>
        /// Creates only the data of the ping - for transfer protocol
        /// </summary>
        /// <returns>transfer buffer</returns>
        private static byte[] CreateIcmpBuffer()
        {
            var icmpData = new string('x', 32);
            return Encoding.ASCII.GetBytes(icmpData);
        }

        /// <summary>
        /// This fetches the round trip time by sending one echo request and retrieving the response as PingReply.
        /// </summary>
        /// <param name="remoteAddress"></param>
        /// <param name="timeout"></param>
        /// <param name="resultElapsedMilliseconds"></param>
        private static void FetchRoundTripTime(string remoteAddress, int timeout, ICollection<string> resultElapsedMilliseconds)
        {
            PingReply reply;
            using (var pingSender = new System.Net.NetworkInformation.Ping())
            {
                reply = pingSender.Send(remoteAddress, timeout, Buffer, PingOptions);
            }
            if (reply != null && reply.Status == IPStatus.Success)
            {
                resultElapsedMilliseconds.Add(reply.RoundtripTime.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                resultElapsedMilliseconds.Add("x");
            }
        }
    }
}

/*
 * Queries time servers over UDP with a 48-byte NTP-style packet. serverList takes a
 * comma-separated host string, GetUdpTime asks one host for the time, and GetTime tries the hosts
 * in order on port 123 until one answers. The receive timeout is a static value shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;	

namespace keyfile
{
    public class TimeServer
    {
        /// <summary>
        /// Used as the socket ReceiveTimeout, which is in milliseconds, so the default wait is 300
        /// ms.
        /// </summary>
        private static int _timeout = 300;
        static public int timeout { set { _timeout = value; } get { return _timeout; } }
        private List<string> _serverList = new List<string>();

        /// <summary>
        /// Write-only, and each assignment appends: "a, b,,c" adds "a", "b" and "c" after any hosts
        /// added earlier.
        /// </summary>
        public string serverList
        {
            set
            {
                string[] list = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < list.Length; i++)
                {
                    _serverList.Add(list[i].Trim());
                }
            }
        }

        public bool GetUdpTime(string server, int port, ref DateTime dt)
        {
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B;
            try
            {
                var client = new UdpClient();
                var addresses = Dns.GetHostAddresses(server);
                if (addresses.Length == 0)
                {
                    return false;
                }
                // Only the first resolved address is tried.
                IPEndPoint endpoint = new IPEndPoint(addresses[0], port);
                client.Connect(endpoint);
                client.Send(ntpData, ntpData.Length);
                // If no reply arrives within the timeout, Receive throws and the catch turns that
                // into false.
                client.Client.ReceiveTimeout = _timeout;
                ntpData = client.Receive(ref endpoint);
                client.Close();
                if (ntpData.Length != 48)
                {
                    return false;
                }
                // Bytes 32..35 hold the whole seconds in big-endian order and are reversed for
                // BitConverter on a little-endian host. For example, bytes 00 00 0E 10 give 3600,
                // which is 1900-01-01 01:00:00; the fraction bytes are ignored.
                var buffer = new byte[]{ 
					ntpData[35], 
					ntpData[34], 
					ntpData[33], 
					ntpData[32]
				};
                UInt32 intPart = BitConverter.ToUInt32(buffer, 0);
                dt = new DateTime(1900, 1, 1).AddSeconds(intPart);
                return true;
            }
            catch (Exception)
            {
                return false;                
            }
        }

        /// <summary>
        /// Returns false for an empty list or when every host fails; dt is assigned only on a
        /// successful reply.
        /// </summary>
        public bool GetTime(ref DateTime dt)
        {
            for (int i = 0; i < _serverList.Count; i++)
            {
                if (GetUdpTime(_serverList[i], 123, ref dt))
                {
                    return true;
                }
            }
            return false;
        }

    }
}

using System;
using System.Net.NetworkInformation;

namespace HDM
{
    /// <summary>
    /// One ICMP echo to a host. PingHost returns the outcome as text and Success tells whether
    /// the last host answered.
    /// </summary>
    public class Ping
    {
        public bool Success;

        public string PingHost(string host)
        {
            Success = false;
            try
            {
                PingReply reply = new System.Net.NetworkInformation.Ping().Send(host, 1000);
                Success = reply.Status == IPStatus.Success;
                return "Reply from " + host + ": " + reply.Status;
            }
            catch (Exception ex)
            {
                return "Ping " + host + " failed: " + ex.Message;
            }
        }
    }
}

/*
 * Stands in for Microsoft SQL Server, the PC's database server (the named instance and its
 * SQL Browser), which cannot be had here. A small server that the framework's own
 * System.Data.SqlClient talks to over TDS on loopback: it answers the SQL Browser query on
 * UDP 1434 with its TCP port, listens on that port on 127.0.0.1, takes the sa login with any
 * password and no encryption, and runs SQL batches, sp_executesql calls and transaction requests
 * against one SQLite file per database (Databases.cs), through the SQL Server Compact stand-in.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsServer : IDisposable
    {
        public const int BrowserPort = 1434;
        readonly Databases databases;
        readonly int port;
        readonly string instanceName;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<UdpClient> browsers = new List<UdpClient>();

        public TdsServer(string dataFolder, int port, string instanceName)
        {
            databases = new Databases(dataFolder);
            this.port = port;
            this.instanceName = instanceName;
        }

        // Binds the TCP port and the browser port on the IPv4 loopback (and the IPv6 one where
        // the host has it) and serves them on background threads.
        public void Start()
        {
            foreach (IPAddress address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
            {
                try
                {
                    TcpListener l = new TcpListener(address, port);
                    l.Start();
                    listeners.Add(l);
                    UdpClient u = new UdpClient(new IPEndPoint(address, BrowserPort));
                    browsers.Add(u);
                    Background(() => Browse(u));
                }
                catch (SocketException) when (address.Equals(IPAddress.IPv6Loopback)) { }
            }
            foreach (TcpListener l in listeners) Background(() => Accept(l));
        }

        static void Background(ThreadStart body)
        {
            new Thread(body) { IsBackground = true }.Start();
        }

        void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    c.NoDelay = true;
                    Background(new TdsSession(c, databases).Run);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        // SQL Browser: a CLNT_UCAST_INST request (0x04, instance name) for this instance gets
        // SVR_RESP (0x05) with the instance's TCP port.
        void Browse(UdpClient u)
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] req = u.Receive(ref from);
                    if (req.Length < 2 || req[0] != 0x04) continue;
                    string name = Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0');
                    if (!name.Equals(instanceName, StringComparison.OrdinalIgnoreCase)) continue;
                    byte[] text = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName + ";InstanceName;" + instanceName
                                                          + ";IsClustered;No;Version;10.0.1600.22;tcp;" + port + ";;");
                    byte[] resp = new byte[text.Length + 3];
                    resp[0] = 0x05;
                    resp[1] = (byte)text.Length;
                    resp[2] = (byte)(text.Length >> 8);
                    text.CopyTo(resp, 3);
                    u.Send(resp, resp.Length, from);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            foreach (TcpListener l in listeners) l.Stop();
            foreach (UdpClient u in browsers) u.Close();
        }
    }
}

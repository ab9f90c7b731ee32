/*
 * Start of the SQL Server stand-in (see TdsServer.cs).
 * Usage: SqlServerStandIn.exe <data folder> <TCP port> <instance name>
 */
using System;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            TdsServer server = new TdsServer(args[0], int.Parse(args[1]), args[2]);
            server.Start();
            Console.WriteLine("SQL Server stand-in: instance " + args[2] + ", port " + args[1] + ", data " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

/*
 * Start of the SQL Server stand-in (see TdsServer.cs), serving the instance that
 * DataAccessLayer.ConnControl.instanceName names.
 * Usage: SqlServerStandIn.exe [data folder] [TCP port]
 * The data folder defaults to $SQLSERVER_STANDIN_DATA, else "data" beside the exe; the port
 * defaults to CommonLibrary.Configurations.portSqlExpress.
 */
using System;
using System.IO;
using System.Threading;
using CommonLibrary;
using DataAccessLayer;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DATA")
                            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            int port = args.Length > 1 ? int.Parse(args[1]) : Configurations.portSqlExpress;
            new TdsServer(folder, port, ConnControl.instanceName).Start();
            Console.WriteLine("SQL Server stand-in: instance " + ConnControl.instanceName + ", port " + port + ", data " + Path.GetFullPath(folder));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

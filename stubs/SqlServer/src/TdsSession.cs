/*
 * Part of the SQL Server stand-in (see TdsServer.cs): one client connection. Reads TDS messages
 * (pre-login, login, SQL batch, RPC sp_executesql, transaction manager requests, attention) and
 * answers each with a tabular result, running the SQL through Databases.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Mono.Data.Sqlite;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    internal class TdsSession
    {
        readonly TcpClient client;
        readonly Stream stream;
        readonly Databases databases;
        readonly TdsWriter w = new TdsWriter();
        int packetSize = 4096;
        string database = "master";
        SqliteConnection conn;
        SqliteTransaction tx;
        long txId;

        internal TdsSession(TcpClient client, Databases databases)
        {
            this.client = client;
            this.databases = databases;
            stream = client.GetStream();
        }

        internal void Run()
        {
            try
            {
                int type, status;
                byte[] msg;
                while ((msg = ReadMessage(out type, out status)) != null)
                {
                    // The reset-connection flags only drop an open transaction here. SQL Server
                    // also resets other session state on such a request, such as SET options and
                    // temporary tables.
                    if ((status & 0x18) != 0) Reset();
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(Encoding.Unicode.GetString(msg, HeadersLength(msg), msg.Length - HeadersLength(msg)), null); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionRequest(msg); break;
                        case 0x06: w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); break;
                        default: return;
                    }
                    w.Send(stream, 0x04, packetSize);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                Reset();
                if (conn != null) conn.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out int type, out int status)
        {
            MemoryStream body = new MemoryStream();
            type = status = 0;
            byte[] header;
            do
            {
                header = ReadExact(8);
                if (header == null) return null;
                if (body.Length == 0) { type = header[0]; status = header[1]; }
                byte[] data = ReadExact(((header[2] << 8) | header[3]) - 8);
                if (data == null) return null;
                body.Write(data, 0, data.Length);
            } while ((header[1] & 1) == 0);
            return body.ToArray();
        }

        byte[] ReadExact(int n)
        {
            byte[] b = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = stream.Read(b, got, n - got)) <= 0) return null;
            return b;
        }

        static int HeadersLength(byte[] msg)
        {
            return msg.Length >= 4 ? BitConverter.ToInt32(msg, 0) : 0;
        }

        // Pre-login answer: version 10.0, encryption not supported, no MARS.
        void PreLogin()
        {
            byte[][] options = { new byte[] { 10, 0, 0x06, 0x40, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte(i); w.Byte(offset >> 8); w.Byte(offset); w.Byte(0); w.Byte(options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] o in options) w.Bytes(o);
        }

        // Any password is taken; the database named in the login must exist.
        void Login(byte[] msg)
        {
            string LoginString(int at) => Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, at), BitConverter.ToUInt16(msg, at + 2) * 2);
            int requested = BitConverter.ToInt32(msg, 8);
            string db = LoginString(68);
            if (db.Length == 0) db = "master";
            if (!databases.Exists(db))
            {
                w.Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                w.Error(18456, 14, "Login failed for user '" + LoginString(40) + "'.");
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
                return;
            }
            database = db;
            w.EnvChange(1, database, "master");
            w.EnvChangeBytes(7, TdsWriter.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            w.Sized(0xAD, x =>
            {
                x.Byte(1); x.Bytes(new byte[] { 0x74, 0, 0, 4 });
                x.BVarChar("Microsoft SQL Server"); x.Bytes(new byte[] { 10, 0, 0x06, 0x40 });
            });
            if (requested >= 512 && requested <= 32767)
            {
                w.EnvChange(4, requested.ToString(), packetSize.ToString());
                packetSize = requested;
            }
            w.Done(0xFD, 0, 0, 0);
        }

        // Rolls back what an earlier user of a pooled connection left open.
        void Reset()
        {
            if (tx != null) { tx.Dispose(); tx = null; }
        }

        void Rpc(byte[] msg)
        {
            int p = HeadersLength(msg);
            int nameLen = BitConverter.ToUInt16(msg, p); p += 2;
            string proc;
            // Only sp_executesql is run, named either by text or by procedure id 10. Every other
            // procedure, including those SQL Server answers under the other special ids, gets
            // error 2812 below.
            if (nameLen == 0xFFFF) { proc = BitConverter.ToUInt16(msg, p) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(msg, p); p += 2; }
            else { proc = Encoding.Unicode.GetString(msg, p, nameLen * 2); p += nameLen * 2; }
            p += 2; // option flags
            List<string> names = new List<string>();
            List<object> values = new List<object>();
            while (p < msg.Length && msg[p] != 0xFF && msg[p] != 0x80)
            {
                string name = Encoding.Unicode.GetString(msg, p + 1, msg[p] * 2);
                p += 1 + msg[p] * 2 + 1;
                names.Add(name.TrimStart('@'));
                values.Add(TdsReader.Value(msg, ref p));
            }
            if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
            {
                w.Error(2812, 16, "Could not find stored procedure '" + proc + "'.");
                w.Done(0xFE, TdsWriter.DoneError, 0, 0);
                return;
            }
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++) parameters[names[i]] = values[i];
            Batch((string)values[0], parameters);
        }

        // Runs a batch (parameters == null) or an sp_executesql call and writes its results.
        void Batch(string sql, Dictionary<string, object> parameters)
        {
            bool rpc = parameters != null;
            int done = rpc ? 0xFF : 0xFD;
            try
            {
                if (conn == null) conn = databases.Open(database);
                TSqlResult r = databases.Execute(conn, database, sql, parameters);
                if (r != null)
                {
                    foreach (TSqlResultSet set in r.ResultSets)
                        if (set.Names.Length > 0) w.ResultSet(set, done);
                    if (r.RowsAffected >= 0) w.Done(done, TdsWriter.DoneMore | TdsWriter.DoneCount, 0, r.RowsAffected);
                }
                // The return status is always 0, and output parameters never send values back,
                // unlike SQL Server.
                if (rpc) { w.Byte(0x79); w.Int(0); w.Done(0xFE, 0, 0, 0); }
                else w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                // Every failure is reported as error 50000, class 16, carrying the engine's
                // message. SQL Server would send its own error number and severity.
                w.Error(50000, 16, e.Message);
                w.Done(rpc ? 0xFE : 0xFD, TdsWriter.DoneError, 0, 0);
            }
            // Outside a transaction the file is let go after each request, so a dropped database
            // is not held open.
            if (tx == null && conn != null) { conn.Dispose(); conn = null; }
        }

        void TransactionRequest(byte[] msg)
        {
            int p = HeadersLength(msg);
            int request = BitConverter.ToUInt16(msg, p);
            byte[] none = new byte[0];
            try
            {
                // The isolation level and transaction name in a begin request are not read. Only
                // begin, commit and rollback are handled, while SQL Server also answers other
                // transaction manager requests such as savepoints and promotion.
                if (request == 5)
                {
                    if (conn == null) conn = databases.Open(database);
                    tx = conn.BeginTransaction();
                    w.EnvChangeBytes(8, BitConverter.GetBytes(++txId), none);
                }
                else if ((request == 7 || request == 8) && tx != null)
                {
                    if (request == 7) tx.Commit(); else tx.Rollback();
                    tx.Dispose();
                    tx = null;
                    conn.Dispose();
                    conn = null;
                    w.EnvChangeBytes(request == 7 ? 9 : 10, none, BitConverter.GetBytes(txId));
                }
                else throw new InvalidOperationException("The transaction request " + request + " has no transaction to act on.");
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                w.Error(3902, 16, e.Message);
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
            }
        }
    }
}

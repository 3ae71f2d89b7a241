// A stand-in for SQL Server, for the tests and the example only; it is not SQL Server.
// It listens on 127.0.0.1, loads the SQL files named on its command line into an in-memory
// SQLite database, and speaks just the part of TDS that System.Data.SqlClient uses with
// Encrypt=false: PRELOGIN, LOGIN7, SQL batches and RPC calls of sp_executesql with NVARCHAR
// parameters. Every statement runs on SQLite, with T-SQL table hints such as (NOLOCK) dropped;
// results go back as NVARCHAR text, SQLite's errors as TDS errors.
// Start: dotnet run --project stubs/SqlServerStandIn -- PORT FILE.sql...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args.Skip(1).ToArray());
            Console.WriteLine($"Listening on 127.0.0.1,{args[0]}");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Loads the files in order, then serves each client on its own thread until the listener
        /// is stopped.
        /// </summary>
        public static TcpListener Start(int port, params string[] sqlFiles)
        {
            SqliteConnection db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            foreach (string file in sqlFiles)
            {
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    cmd.CommandText = File.ReadAllText(file);
                    cmd.ExecuteNonQuery();
                }
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client, db)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(TcpClient client, SqliteConnection db)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        byte type;
                        BinaryReader request = new BinaryReader(new MemoryStream(ReadMessage(stream, out type)), Encoding.Unicode);
                        switch (type)
                        {
                            case 0x12: // PRELOGIN: VERSION 15.0.2000, ENCRYPTION not supported
                                Send(stream, new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
                                break;
                            case 0x10: // LOGIN7: any login is taken
                                Send(stream, LoginReply());
                                break;
                            case 0x01: // SQL batch
                                SkipAllHeaders(request);
                                Send(stream, Run(db, new string(request.ReadChars((int)(request.BaseStream.Length - request.BaseStream.Position) / 2)), new Dictionary<string, string>()));
                                break;
                            case 0x03: // RPC
                                string sql;
                                Dictionary<string, string> parameters = ReadExecuteSql(request, out sql);
                                Send(stream, Run(db, sql, parameters));
                                break;
                            default:
                                throw new NotSupportedException($"TDS message type {type}");
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                    // The client closed the connection.
                }
                catch (IOException)
                {
                    // The connection was reset.
                }
            }
        }

        /// <summary>
        /// Joins the packets of one message; the 8-byte packet header is big-endian.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(data);
                message.Write(data);
            } while ((header[1] & 0x01) == 0);
            type = header[0];
            return message.ToArray();
        }

        private static void Send(Stream stream, byte[] payload)
        {
            const int maxData = 4096 - 8;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(maxData, payload.Length - offset);
                bool last = offset + length == payload.Length;
                int total = length + 8;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 0, packetId++, 0 });
                stream.Write(payload, offset, length);
                offset += length;
            } while (offset < payload.Length);
            stream.Flush();
        }

        private static byte[] LoginReply()
        {
            MemoryStream buffer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(buffer);
            // ENVCHANGE of the collation
            w.Write((byte)0xE3);
            w.Write((ushort)8);
            w.Write((byte)7);
            w.Write((byte)5);
            w.Write(Collation);
            w.Write((byte)0);
            // LOGINACK: SQL_TSQL, TDS 7.4, program name and version
            const string progName = "SqlServerStandIn";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + progName.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarChar(w, progName);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            WriteDone(w, 0, 0, 0);
            return buffer.ToArray();
        }

        private static void SkipAllHeaders(BinaryReader request)
        {
            request.ReadBytes(request.ReadInt32() - 4);
        }

        /// <summary>
        /// Reads an sp_executesql call: @stmt and @params come unnamed, then the named values.
        /// </summary>
        private static Dictionary<string, string> ReadExecuteSql(BinaryReader request, out string sql)
        {
            SkipAllHeaders(request);
            ushort nameLength = request.ReadUInt16();
            // 0xFFFF is followed by a ProcID (10 for sp_executesql), anything else by a name.
            request.ReadBytes(nameLength == 0xFFFF ? 2 : nameLength * 2);
            request.ReadUInt16(); // option flags

            sql = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            while (request.BaseStream.Position < request.BaseStream.Length)
            {
                string name = new string(request.ReadChars(request.ReadByte()));
                request.ReadByte(); // status flags
                string value = ReadNVarChar(request);
                if (sql == null)
                    sql = value;
                else if (name.Length > 0)
                    parameters[name] = value;
            }
            return parameters;
        }

        private static string ReadNVarChar(BinaryReader request)
        {
            byte type = request.ReadByte();
            // Any parameter type other than NVARCHAR throws here, whereas SQL Server accepts
            // parameters of every type.
            if (type != 0xE7)
                throw new NotSupportedException($"TDS parameter type {type}");
            ushort maxLength = request.ReadUInt16();
            request.ReadBytes(Collation.Length);

            if (maxLength != 0xFFFF)
            {
                ushort length = request.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(request.ReadBytes(length));
            }

            // PLP: total length, then chunks up to a zero-length one
            if (request.ReadUInt64() == ulong.MaxValue)
                return null;
            MemoryStream value = new MemoryStream();
            for (int chunk = request.ReadInt32(); chunk != 0; chunk = request.ReadInt32())
                value.Write(request.ReadBytes(chunk));
            return Encoding.Unicode.GetString(value.ToArray());
        }

        /// <summary>
        /// Runs the statements on SQLite: each result set goes back as NVARCHAR(MAX) columns, then a
        /// DONE with the count of changed rows, or SQLite's error as an ERROR token.
        /// </summary>
        private static byte[] Run(SqliteConnection db, string sql, Dictionary<string, string> parameters)
        {
            MemoryStream buffer = new MemoryStream();
            BinaryWriter w = new BinaryWriter(buffer);
            // Every client shares this one SQLite connection, and the lock runs their requests one
            // at a time. SQL Server instead gives each login its own session, and sessions can run
            // at the same time.
            lock (db)
            {
                try
                {
                    using (SqliteCommand cmd = db.CreateCommand())
                    {
                        cmd.CommandText = Regex.Replace(sql, @"\(\s*NOLOCK\s*\)", string.Empty, RegexOptions.IgnoreCase);
                        foreach (KeyValuePair<string, string> parameter in parameters)
                            cmd.Parameters.AddWithValue(parameter.Key, (object)parameter.Value ?? DBNull.Value);

                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            do
                            {
                                if (reader.FieldCount == 0)
                                    continue;
                                // COLMETADATA
                                w.Write((byte)0x81);
                                w.Write((ushort)reader.FieldCount);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    w.Write(0u); // user type
                                    w.Write((ushort)0x0001); // nullable
                                    w.Write((byte)0xE7);
                                    w.Write((ushort)0xFFFF);
                                    w.Write(Collation);
                                    WriteBVarChar(w, reader.GetName(i));
                                }
                                long rows = 0;
                                for (; reader.Read(); rows++)
                                {
                                    w.Write((byte)0xD1);
                                    for (int i = 0; i < reader.FieldCount; i++)
                                        WritePlp(w, reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                                }
                                WriteDone(w, DoneMore | DoneCount, 0xC1, rows);
                            } while (reader.NextResult());

                            // The final DONE carries SQLite's count of changed rows for the whole
                            // command, not a count for each statement of the batch as SQL Server
                            // sends.
                            WriteDone(w, reader.RecordsAffected < 0 ? (ushort)0 : DoneCount, 0, Math.Max(reader.RecordsAffected, 0));
                        }
                    }
                }
                catch (SqliteException e)
                {
                    buffer.SetLength(0);
                    byte[] message = Encoding.Unicode.GetBytes(e.Message);
                    const string server = "SqlServerStandIn";
                    w.Write((byte)0xAA);
                    w.Write((ushort)(4 + 1 + 1 + 2 + message.Length + 1 + server.Length * 2 + 1 + 4));
                    // The error number sent is SQLite's result code rather than a SQL Server error
                    // number. The state and class below are fixed whatever the error, where SQL
                    // Server sets them per error.
                    w.Write(e.SqliteErrorCode);
                    w.Write((byte)1); // state
                    w.Write((byte)16); // class: a user error, raised as SqlException
                    w.Write((ushort)e.Message.Length);
                    w.Write(message);
                    WriteBVarChar(w, server);
                    WriteBVarChar(w, string.Empty); // procedure
                    w.Write(1); // line
                    WriteDone(w, DoneError, 0, 0);
                }
            }
            return buffer.ToArray();
        }

        private static void WriteBVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        private static void WritePlp(BinaryWriter w, string value)
        {
            if (value == null)
            {
                w.Write(ulong.MaxValue);
                return;
            }
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            w.Write((ulong)bytes.Length);
            if (bytes.Length > 0)
            {
                w.Write(bytes.Length);
                w.Write(bytes);
            }
            w.Write(0);
        }

        private static void WriteDone(BinaryWriter w, ushort status, ushort command, long rowCount)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(rowCount);
        }
    }
}

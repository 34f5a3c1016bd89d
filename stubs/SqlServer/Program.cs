// Stand-in for Microsoft SQL Server, which can't be had on these machines. It speaks just the part
// of SQL Server's wire protocol (TDS 7.4) that Mono's System.Data.SqlClient uses for this program's
// calls, and hands every stored-procedure call on to MariaDB as CALL name(?, ...), where db/ holds
// the procedures. Settings: port (default 14330) and the MariaDB connection string.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;
using MySqlConnector;

namespace SqlServer
{
    public static class Program
    {
        static string mariaDb;
        static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
            mariaDb = args.Length > 1 ? args[1] : "Server=127.0.0.1;Port=3307;User ID=root;Database=dashboard";
            mariaDb += ";TreatTinyAsBoolean=false";
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        TdsWriter w = new TdsWriter();
                        switch (type)
                        {
                            case 0x12: PreLogin(w); break;
                            case 0x10: Login(w); break;
                            case 0x03: Rpc(message, w); break;
                            case 0x06: w.Done(0xFD, 0x0020, 0); break;
                            default: w.Error("Unsupported TDS message type " + type); w.Done(0xFD, 0x0002, 0); break;
                        }
                        Send(stream, w.ToArray());
                    }
                }
                catch (IOException) { }
            }
        }

        // Reads packets until the end-of-message bit; null when the client has gone.
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        static void Send(Stream stream, byte[] data)
        {
            const int size = 4096 - 8;
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < data.Length; offset += size, packetId++)
            {
                int n = Math.Min(size, data.Length - offset);
                bool last = offset + n >= data.Length;
                byte[] header = { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((n + 8) >> 8), (byte)(n + 8), 0x00, 0x33, packetId, 0x00 };
                stream.Write(header, 0, 8);
                stream.Write(data, offset, n);
            }
            stream.Flush();
        }

        /// <summary>
        /// Answers without reading the client's pre-login message and always reports encryption as
        /// not supported, so the connection is never encrypted. A real SQL Server bases its answer
        /// on the client's request and its own settings.
        /// </summary>
        static void PreLogin(TdsWriter w)
        {
            // VERSION at offset 11 (6 bytes), ENCRYPTION at 17 (1 byte): 0x02, not supported.
            w.Bytes(0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF);
            w.Bytes(0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x02);
        }

        /// <summary>
        /// Accepts any login, because the login message is never read and no user name or password
        /// is checked. SQL Server refuses wrong credentials.
        /// </summary>
        static void Login(TdsWriter w)
        {
            w.Byte(0xE3); w.UShort(8); w.Byte(7); w.Byte(5); w.Bytes(collation); w.Byte(0);
            string name = "SQL Server stand-in";
            w.Byte(0xAD); w.UShort((ushort)(1 + 4 + 1 + name.Length * 2 + 4));
            w.Byte(1); w.Bytes(0x74, 0x00, 0x00, 0x04); w.BVarChar(name); w.Bytes(11, 0, 0, 0);
            w.Done(0xFD, 0, 0);
        }

        static void Rpc(byte[] m, TdsWriter w)
        {
            string procedure;
            List<object> values = new List<object>();
            try
            {
                int p = BitConverter.ToInt32(m, 0); // ALL_HEADERS
                int nameLength = BitConverter.ToUInt16(m, p); p += 2;
                if (nameLength == 0xFFFF) throw new NotSupportedException("Special procedure " + BitConverter.ToUInt16(m, p) + " is not supported");
                procedure = Encoding.Unicode.GetString(m, p, nameLength * 2); p += nameLength * 2;
                p += 2; // option flags
                while (p < m.Length)
                {
                    p += 1 + m[p] * 2 + 1; // name, status
                    byte type = m[p++];
                    // Any parameter type other than the two accepted here is refused with an
                    // error, while SQL Server takes parameters of every type.
                    if (type != 0xE7 && type != 0xEF) throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported");
                    int maxLength = BitConverter.ToUInt16(m, p); p += 2 + 5;
                    if (maxLength != 0xFFFF)
                    {
                        int length = BitConverter.ToUInt16(m, p); p += 2;
                        values.Add(length == 0xFFFF ? null : Encoding.Unicode.GetString(m, p, length));
                        if (length != 0xFFFF) p += length;
                        continue;
                    }
                    ulong total = BitConverter.ToUInt64(m, p); p += 8;
                    if (total == ulong.MaxValue) { values.Add(null); continue; }
                    MemoryStream text = new MemoryStream();
                    for (int chunk = BitConverter.ToInt32(m, p); chunk != 0; chunk = BitConverter.ToInt32(m, p))
                    {
                        text.Write(m, p + 4, chunk);
                        p += 4 + chunk;
                    }
                    p += 4;
                    values.Add(Encoding.Unicode.GetString(text.ToArray()));
                }
            }
            catch (Exception e)
            {
                w.Error(e.Message); w.Done(0xFE, 0x0002, 0);
                return;
            }
            // Only the last dot-separated part of the procedure name is kept, so any schema or
            // database prefix is dropped. SQL Server resolves that prefix.
            string name = procedure.Split('.').Last().Trim('[', ']');
            Call("CALL `" + name.Replace("`", "``") + "`(" + string.Join(", ", values.Select(v => "?")) + ")", values, w);
        }

        // Runs one call on MariaDB and writes every result set it gives, then DONEPROC. The whole
        // answer is built before anything is sent.
        static void Call(string sql, List<object> values, TdsWriter w)
        {
            TdsWriter answer = new TdsWriter();
            try
            {
                using (MySqlConnection connection = new MySqlConnection(mariaDb))
                {
                    connection.Open();
                    using (MySqlCommand command = new MySqlCommand(sql, connection))
                    {
                        foreach (object value in values)
                            command.Parameters.Add(new MySqlParameter { Value = value ?? DBNull.Value });
                        using (MySqlDataReader reader = command.ExecuteReader())
                        {
                            do
                            {
                                if (reader.FieldCount > 0) ResultSet(reader, answer);
                            } while (reader.NextResult());
                            // The return status is always 0, whatever the procedure did. SQL
                            // Server sends the procedure's own RETURN value.
                            answer.ReturnStatus(0);
                            answer.Done(0xFE, 0x0010, Math.Max(reader.RecordsAffected, 0));
                        }
                    }
                }
                w.Bytes(answer.ToArray());
            }
            catch (Exception e)
            {
                w.Error(e.Message);
                w.Done(0xFE, 0x0002, 0);
            }
        }

        enum Kind { Int, BigInt, Decimal, Float, Date, Text }

        static void ResultSet(MySqlDataReader reader, TdsWriter w)
        {
            int count = reader.FieldCount;
            Kind[] kinds = new Kind[count];
            int[] scales = reader.GetColumnSchema().Select(c => Math.Min(c.NumericScale ?? 0, 38)).ToArray();
            w.Byte(0x81); w.UShort((ushort)count);
            for (int i = 0; i < count; i++)
            {
                Type t = reader.GetFieldType(i);
                kinds[i] = t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int) ? Kind.Int
                    : t == typeof(uint) || t == typeof(long) || t == typeof(ulong) ? Kind.BigInt
                    : t == typeof(decimal) ? Kind.Decimal
                    : t == typeof(float) || t == typeof(double) ? Kind.Float
                    : t == typeof(DateTime) ? Kind.Date : Kind.Text;
                w.UInt(0); w.UShort(0x0001);
                switch (kinds[i])
                {
                    case Kind.Int: w.Bytes(0x26, 4); break;
                    case Kind.BigInt: w.Bytes(0x26, 8); break;
                    case Kind.Decimal: w.Bytes(0x6A, 17, 38, (byte)scales[i]); break;
                    case Kind.Float: w.Bytes(0x6D, 8); break;
                    case Kind.Date: w.Bytes(0x6F, 8); break;
                    default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(collation); break;
                }
                w.BVarChar(reader.GetName(i));
            }
            long rows = 0;
            object[] row = new object[count];
            while (reader.Read())
            {
                reader.GetValues(row);
                w.Byte(0xD1);
                for (int i = 0; i < count; i++) w.Value(kinds[i], row[i], scales[i]);
                rows++;
            }
            w.Done(0xFF, 0x0011, rows);
        }

        class TdsWriter
        {
            readonly MemoryStream s = new MemoryStream();
            public byte[] ToArray() { return s.ToArray(); }
            public void Byte(byte b) { s.WriteByte(b); }
            public void Bytes(params byte[] b) { s.Write(b, 0, b.Length); }
            public void UShort(ushort v) { Bytes(BitConverter.GetBytes(v)); }
            public void UInt(uint v) { Bytes(BitConverter.GetBytes(v)); }
            public void BVarChar(string v) { v = v.Length > 128 ? v.Substring(0, 128) : v; Byte((byte)v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

            public void Done(byte token, ushort status, long rows)
            {
                Byte(token); UShort(status); UShort(0xC1); Bytes(BitConverter.GetBytes(rows));
            }

            public void ReturnStatus(int status) { Byte(0x79); Bytes(BitConverter.GetBytes(status)); }

            public void Error(string message)
            {
                string server = "stand-in";
                Byte(0xAA);
                UShort((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
                // Every error goes out with the same number, state and severity, whatever went
                // wrong. SQL Server reports each error's own number and severity.
                Bytes(BitConverter.GetBytes(50000)); Byte(1); Byte(16);
                UShort((ushort)message.Length); Bytes(Encoding.Unicode.GetBytes(message));
                BVarChar(server); Byte(0); Bytes(BitConverter.GetBytes(1));
            }

            public void Value(Kind kind, object v, int scale)
            {
                bool isNull = v == null || v is DBNull;
                switch (kind)
                {
                    case Kind.Int:
                        if (isNull) Byte(0); else { Byte(4); Bytes(BitConverter.GetBytes(Convert.ToInt32(v))); }
                        break;
                    case Kind.BigInt:
                        if (isNull) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToInt64(v))); }
                        break;
                    case Kind.Float:
                        if (isNull) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                        break;
                    case Kind.Date:
                        if (isNull) { Byte(0); break; }
                        DateTime d = (DateTime)v;
                        Byte(8);
                        Bytes(BitConverter.GetBytes((d.Date - new DateTime(1900, 1, 1)).Days));
                        Bytes(BitConverter.GetBytes((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3)));
                        break;
                    case Kind.Decimal:
                        if (isNull) { Byte(0); break; }
                        int[] bits = decimal.GetBits(decimal.Round((decimal)v, scale));
                        BigInteger m = (new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0];
                        m *= BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                        byte[] magnitude = new byte[16];
                        byte[] le = m.ToByteArray();
                        Array.Copy(le, magnitude, Math.Min(le.Length, 16));
                        Byte(17); Byte((byte)(bits[3] < 0 ? 0 : 1)); Bytes(magnitude);
                        break;
                    default:
                        if (isNull) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); break; }
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        Bytes(BitConverter.GetBytes((ulong)text.Length));
                        if (text.Length > 0) { UInt((uint)text.Length); Bytes(text); }
                        UInt(0);
                        break;
                }
            }
        }
    }
}

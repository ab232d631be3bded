// A stand-in for Microsoft SQL Server, serving only what the TimeKeeper back end calls: the TDS
// pre-login and login of System.Data.SqlClient, and RPC calls of the stored procedure that
// Database/KioskTimeLog.sql defines, kept in an in-memory KioskTimeLog table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Brarito.TimeKeeper.Stubs
{
	/// <summary>
	/// Listens on 127.0.0.1 (port 14330, or the port given as the argument) and serves each
	/// connection on its own thread.
	/// </summary>
	public class SqlServer
	{
		private const byte PRELOGIN = 0x12;
		private const byte LOGIN = 0x10;
		private const byte RPC = 0x03;

		/// <summary>
		/// SQL_Latin1_General_CP1_CI_AS, sent at login and ignored in parameters.
		/// </summary>
		private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		/// <summary>
		/// The rows of KioskTimeLog: KioskID, ReportedDateTime, ReportedTimeZone, IsDaylightSavings.
		/// </summary>
		private static readonly List<object[]> KioskTimeLog = new List<object[]>();

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
			while(true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		/// <summary>
		/// Answers one client's messages until it closes the connection.
		/// </summary>
		private static void Serve(TcpClient client)
		{
			using(client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					byte type;
					byte[] message;
					while((message = Receive(stream, out type)) != null)
					{
						MemoryStream reply = new MemoryStream();
						BinaryWriter writer = new BinaryWriter(reply);
						switch(type)
						{
							case PRELOGIN:
								// VERSION at offset 11, ENCRYPTION at offset 17 = not supported, so no TLS follows.
								writer.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
								break;
							case LOGIN:
								Login(writer);
								break;
							case RPC:
								Call(message, writer);
								break;
							default:
								throw new NotSupportedException("TDS message type " + type);
						}
						Send(stream, reply.ToArray());
					}
				}
				catch(Exception e)
				{
					Console.Error.WriteLine(e.Message);
				}
			}
		}

		/// <summary>
		/// Reads one message, packet by packet; null when the client has closed the connection.
		/// </summary>
		private static byte[] Receive(Stream stream, out byte type)
		{
			MemoryStream message = new MemoryStream();
			byte[] header = new byte[8];
			type = 0;
			do
			{
				if(!Fill(stream, header))
				{
					return null;
				}
				type = header[0];
				byte[] body = new byte[(header[2] << 8 | header[3]) - header.Length];
				if(!Fill(stream, body))
				{
					return null;
				}
				message.Write(body, 0, body.Length);
			}
			while((header[1] & 0x01) == 0);
			return message.ToArray();
		}

		private static bool Fill(Stream stream, byte[] buffer)
		{
			int count;
			for(int read = 0; read < buffer.Length; read += count)
			{
				count = stream.Read(buffer, read, buffer.Length - read);
				if(count == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends a reply as one packet that ends the message.
		/// </summary>
		private static void Send(Stream stream, byte[] message)
		{
			byte[] packet = new byte[message.Length + 8];
			packet[0] = 0x04;
			packet[1] = 0x01;
			packet[2] = (byte)(packet.Length >> 8);
			packet[3] = (byte)packet.Length;
			packet[6] = 1;
			message.CopyTo(packet, 8);
			stream.Write(packet, 0, packet.Length);
		}

		/// <summary>
		/// Accepts any login: the collation, then LOGINACK for T-SQL over TDS 7.4, then DONE.
		/// </summary>
		private static void Login(BinaryWriter writer)
		{
			writer.Write((byte)0xE3);
			writer.Write((ushort)(3 + Collation.Length));
			writer.Write((byte)7);
			writer.Write((byte)Collation.Length);
			writer.Write(Collation);
			writer.Write((byte)0);

			byte[] name = Encoding.Unicode.GetBytes("SqlServer");
			writer.Write((byte)0xAD);
			writer.Write((ushort)(10 + name.Length));
			writer.Write((byte)1);
			writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
			writer.Write((byte)(name.Length / 2));
			writer.Write(name);
			writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
			Done(writer, 0xFD, 0, 0);
		}

		/// <summary>
		/// Runs a stored procedure call: tmp_InsertKioskTimeLog inserts one row; any other name is error 2812.
		/// </summary>
		private static void Call(byte[] message, BinaryWriter writer)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(message));
			reader.ReadBytes(reader.ReadInt32() - 4);
			string procedure = Text(reader, reader.ReadUInt16());
			reader.ReadUInt16();
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			while(reader.BaseStream.Position < message.Length)
			{
				string name = Text(reader, reader.ReadByte());
				reader.ReadByte();
				parameters[name] = Value(reader);
			}

			if(procedure != "tmp_InsertKioskTimeLog")
			{
				byte[] text = Encoding.Unicode.GetBytes(string.Format("Could not find stored procedure '{0}'.", procedure));
				writer.Write((byte)0xAA);
				writer.Write((ushort)(14 + text.Length));
				writer.Write(2812);
				writer.Write((byte)62);
				writer.Write((byte)16);
				writer.Write((ushort)(text.Length / 2));
				writer.Write(text);
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write(1);
				Done(writer, 0xFE, 0x02, 0);
				return;
			}

			object[] row = { parameters["@KioskID"], parameters["@ReportedDateTime"], parameters["@ReportedTimeZone"], parameters["@IsDaylightSavings"] };
			lock(KioskTimeLog)
			{
				KioskTimeLog.Add(row);
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "KioskTimeLog: {0}, {1:yyyy-MM-dd HH:mm:ss}, {2}, {3}", row));
			}
			// The procedure's one INSERT ... VALUES adds one row.
			Done(writer, 0xFF, 0x10, 1);
			writer.Write((byte)0x79);
			writer.Write(0);
			Done(writer, 0xFE, 0, 0);
		}

		/// <summary>
		/// Reads a parameter's type info and value: INTN, DATETIMN, BITN or NVARCHAR; null for a null value.
		/// </summary>
		private static object Value(BinaryReader reader)
		{
			byte type = reader.ReadByte();
			if(type == 0xE7)
			{
				reader.ReadBytes(2 + Collation.Length);
				ushort length = reader.ReadUInt16();
				return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
			}
			reader.ReadByte();
			byte[] value = reader.ReadBytes(reader.ReadByte());
			if(value.Length == 0)
			{
				return null;
			}
			switch(type)
			{
				case 0x26:
					return BitConverter.ToInt64(value, 0);
				case 0x6F:
					// Days since 1900-01-01, then three-hundredths of a second since midnight.
					return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(value, 0)).AddTicks(BitConverter.ToUInt32(value, 4) * TimeSpan.TicksPerSecond / 300);
				case 0x68:
					return value[0] != 0;
				default:
					throw new NotSupportedException("TDS parameter type " + type);
			}
		}

		private static string Text(BinaryReader reader, int characters)
		{
			return Encoding.Unicode.GetString(reader.ReadBytes(characters * 2));
		}

		/// <summary>
		/// Writes a DONE, DONEPROC or DONEINPROC token.
		/// </summary>
		private static void Done(BinaryWriter writer, byte token, ushort status, long count)
		{
			writer.Write(token);
			writer.Write(status);
			writer.Write((ushort)0);
			writer.Write(count);
		}
	}
}

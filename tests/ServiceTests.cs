using System;
using System.Diagnostics;
using System.IO;
using Brarito.TimeKeeperGateway;
using Xunit;

namespace Brarito.TimeKeeper.Tests
{
	public class ServiceTests
	{
		private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
		private static readonly string Log = Path.Combine(Folder, "TimeKeeper.log");

		/// <summary>
		/// Starts a program under Mono and waits for its first line on standard output.
		/// </summary>
		private static Process Start(string program)
		{
			Process process = Process.Start(new ProcessStartInfo("mono", program) { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true });
			// Reading the first line waits for the startup message, which each program prints only
			// once it is listening, so a later call does not fail to connect.
			process.StandardOutput.ReadLine();
			return process;
		}

		private static void Stop(Process process)
		{
			process.Kill();
			process.WaitForExit();
		}

		private static ITimeKeeperService Connect()
		{
			return (ITimeKeeperService)Activator.GetObject(typeof(ITimeKeeperService), "tcp://localhost:8085/TimeKeeperService");
		}

		private static string ReadLog()
		{
			// FileShare.ReadWrite lets the log be opened while the running service still holds it
			// for writing.
			using(StreamReader reader = new StreamReader(new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				return reader.ReadToEnd();
			}
		}

		[Fact]
		public void BadTimeIsLoggedAndTheCallReturns()
		{
			File.Delete(Log);
			Process service = Start("TimeKeeper.exe");
			try
			{
				// No database is started here; the text cannot be parsed as a time, and the call
				// must still return with the FormatException written to the log.
				Connect().ReportTime(7, "not a time", "Eastern Standard Time", false);
				string log = ReadLog();
				Assert.Contains("DEFAULT Error inserting kiosk time log", log);
				Assert.Contains("System.FormatException", log);
			}
			finally
			{
				Stop(service);
			}
		}

		[Fact]
		public void ReportedTimesAreInsertedIntoKioskTimeLog()
		{
			File.Delete(Log);
			Process database = Start("SqlServer.exe");
			Process service = Start("TimeKeeper.exe");
			try
			{
				ITimeKeeperService kiosk = Connect();
				kiosk.ReportTime(7, "2026-12-13 10:15:00", "Eastern Standard Time", false);
				kiosk.ReportTime(12, "2026-07-01 08:30:00", "Pacific Daylight Time", true);
			}
			finally
			{
				Stop(service);
				Stop(database);
			}
			Assert.Equal("KioskTimeLog: 7, 2026-12-13 10:15:00, Eastern Standard Time, False\nKioskTimeLog: 12, 2026-07-01 08:30:00, Pacific Daylight Time, True\n", database.StandardOutput.ReadToEnd());
			Assert.DoesNotContain("Error", ReadLog());
		}
	}
}

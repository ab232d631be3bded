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
		private static Process Start(string program, string folder)
		{
			Process process = Process.Start(new ProcessStartInfo("mono", program) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true });
			process.StandardOutput.ReadLine();
			return process;
		}

		private static string ReadLog()
		{
			using(StreamReader reader = new StreamReader(new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				return reader.ReadToEnd();
			}
		}

		[Fact]
		public void BadTimeIsLoggedAndTheCallReturns()
		{
			File.Delete(Log);
			Process service = Start("TimeKeeper.exe", Folder);
			try
			{
				ITimeKeeperService kiosk = (ITimeKeeperService)Activator.GetObject(typeof(ITimeKeeperService), "tcp://localhost:8085/TimeKeeperService");
				kiosk.ReportTime(7, "not a time", "Eastern Standard Time", false);
				string log = ReadLog();
				Assert.Contains("DEFAULT Error inserting kiosk time log", log);
				Assert.Contains("System.FormatException", log);
			}
			finally
			{
				service.Kill();
				service.WaitForExit();
			}
		}
	}
}

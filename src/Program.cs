using System;
using System.Runtime.Remoting;
using System.Threading;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// Starts the Time Keeper service as configured in the application's config file.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			BraritoLogger.Configure();
			RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
			Console.WriteLine("TimeKeeper service is running.");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

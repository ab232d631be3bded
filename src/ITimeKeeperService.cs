namespace Brarito.TimeKeeperGateway
{
	/// <summary>
	/// The remoting interface through which kiosks report their time to the Time Keeper.
	/// </summary>
	public interface ITimeKeeperService
	{
		/// <summary>
		/// Records the kiosk's current time, time zone and daylight savings flag.
		/// </summary>
		void ReportTime(long kioskId, string currentKioskTime, string currentKioskTimeZone, bool isDaylightSavingsTime);
	}
}

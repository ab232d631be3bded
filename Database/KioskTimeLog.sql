-- Run once on the TimeKeeper database; ConnectionString in src/App.config points at it.
CREATE TABLE KioskTimeLog
(
	KioskID bigint,
	ReportedTime datetime,
	ReportedTimeZone nvarchar(100),
	IsDaylightSavings bit
)
GO

CREATE PROCEDURE tmp_InsertKioskTimeLog
	@KioskID bigint,
	@ReportedTime datetime,
	@ReportedTimeZone nvarchar(100),
	@IsDaylightSavings bit
AS
	INSERT INTO KioskTimeLog (KioskID, ReportedTime, ReportedTimeZone, IsDaylightSavings)
	VALUES (@KioskID, @ReportedTime, @ReportedTimeZone, @IsDaylightSavings)
GO

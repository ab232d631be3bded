-- Run once on the TimeKeeper database; ConnectionString in src/App.config points at it.
CREATE TABLE KioskTimeLog
(
	KioskID bigint,
	ReportedDateTime datetime,
	ReportedTimeZone nvarchar(100),
	IsDaylightSavings bit
)
GO

CREATE PROCEDURE tmp_InsertKioskTimeLog
	@KioskID bigint,
	@ReportedDateTime datetime,
	@ReportedTimeZone nvarchar(100),
	@IsDaylightSavings bit
AS
	INSERT INTO KioskTimeLog (KioskID, ReportedDateTime, ReportedTimeZone, IsDaylightSavings)
	VALUES (@KioskID, @ReportedDateTime, @ReportedTimeZone, @IsDaylightSavings)
GO

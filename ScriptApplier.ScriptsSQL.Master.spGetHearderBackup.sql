CREATE OR ALTER PROCEDURE dbo.spGetHearderBackup
    @BackupPath nvarchar(260)
AS
BEGIN
    SET NOCOUNT ON;
    RESTORE HEADERONLY FROM DISK = @BackupPath;
END

-- @dbNameBackup, @origenServName and @originalDbName are what the caller read from the backup
-- (spGetHearderBackup, spGetFileListBackup); the restore itself takes the backup as it is.
CREATE OR ALTER PROCEDURE dbo.spRestoreDB
    @backupFile nvarchar(260),
    @dbName sysname,
    @dbNameBackup sysname,
    @origenServName sysname,
    @originalDbName sysname
AS
BEGIN
    SET NOCOUNT ON;
    RESTORE DATABASE @dbName FROM DISK = @backupFile WITH REPLACE;
END

CREATE OR ALTER PROCEDURE dbo.spBackupDB
    @backupPath nvarchar(260),
    @dbName sysname
AS
BEGIN
    SET NOCOUNT ON;
    BACKUP DATABASE @dbName TO DISK = @backupPath WITH INIT;
END

CREATE OR ALTER PROCEDURE dbo.Schema_SP_GetSchemaVersion
    @Key sysname
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Version FROM dbo.Schema_T_DB_Templates WHERE Template = @Key;
END

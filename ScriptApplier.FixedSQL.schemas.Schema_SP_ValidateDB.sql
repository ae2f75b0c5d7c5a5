-- Compares a database with its template: 0 - no se puede validar, 1 - coincide con el template,
-- 2 - le faltan objetos (fix), 3 - no tiene ninguno (apply).
CREATE OR ALTER PROCEDURE dbo.Schema_SP_ValidateDB
    @Schema sysname,
    @DataBase sysname
AS
BEGIN
    SET NOCOUNT ON;
    IF DB_ID(@DataBase) IS NULL OR NOT EXISTS (SELECT 1 FROM dbo.Schema_T_DB_Templates WHERE Template = @Schema)
    BEGIN
        SELECT 0;
        RETURN;
    END

    DECLARE @objects TABLE (ObjectName sysname);
    DECLARE @query nvarchar(max) = N'SELECT name FROM ' + QUOTENAME(@DataBase) + N'.sys.objects';
    INSERT INTO @objects EXEC sp_executesql @query;

    DECLARE @expected int, @missing int;
    SELECT @expected = COUNT(*), @missing = SUM(CASE WHEN o.ObjectName IS NULL THEN 1 ELSE 0 END)
    FROM dbo.Schema_T_DB_TemplateObjects t
    LEFT JOIN @objects o ON o.ObjectName = t.ObjectName
    WHERE t.Template = @Schema;

    SELECT CASE WHEN ISNULL(@missing, 0) = 0 THEN 1 WHEN @missing = @expected THEN 3 ELSE 2 END;
END

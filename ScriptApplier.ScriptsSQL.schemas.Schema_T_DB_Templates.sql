-- Templates the databases are validated against: their version and the objects each must hold.
IF OBJECT_ID(N'dbo.Schema_T_DB_Templates', N'U') IS NULL
    CREATE TABLE dbo.Schema_T_DB_Templates (
        IdTemplate int IDENTITY(1,1) NOT NULL PRIMARY KEY,
        Template sysname NOT NULL UNIQUE,
        Version varchar(20) NOT NULL);

IF OBJECT_ID(N'dbo.Schema_T_DB_TemplateObjects', N'U') IS NULL
    CREATE TABLE dbo.Schema_T_DB_TemplateObjects (
        Template sysname NOT NULL,
        ObjectName sysname NOT NULL,
        PRIMARY KEY (Template, ObjectName));

MERGE dbo.Schema_T_DB_Templates AS t
USING (VALUES (N'Schemas', '1.1.3.2'), (N'DB_Directory', '1.1.3.2'), (N'ADD_Catalogos', '1.1.3.2'), (N'Master', '1.1.3.2'))
    AS s (Template, Version)
ON t.Template = s.Template
WHEN MATCHED THEN UPDATE SET Version = s.Version
WHEN NOT MATCHED THEN INSERT (Template, Version) VALUES (s.Template, s.Version);

MERGE dbo.Schema_T_DB_TemplateObjects AS t
USING (VALUES (N'DB_Directory', N'Schema_T_DB_Templates'), (N'DB_Directory', N'Schema_T_DB_TemplateObjects'),
              (N'DB_Directory', N'Schema_SP_GetSchemaVersion'), (N'DB_Directory', N'Schema_SP_ValidateDB'),
              (N'Master', N'spBackupDB'), (N'Master', N'spRestoreDB'),
              (N'Master', N'spGetHearderBackup'), (N'Master', N'spGetFileListBackup'))
    AS s (Template, ObjectName)
ON t.Template = s.Template AND t.ObjectName = s.ObjectName
WHEN NOT MATCHED THEN INSERT (Template, ObjectName) VALUES (s.Template, s.ObjectName);

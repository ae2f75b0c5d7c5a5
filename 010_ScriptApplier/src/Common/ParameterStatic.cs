using System;

namespace ScriptApplier.Common
{
    /// <summary>
    /// Names of the embedded script folders and files. The packaged folders come in lower case;
    /// the database names they install keep their own spelling.
    /// </summary>
    public static class ParameterStatic
    {
        public static class folderTemplates
        {
            public const String mainFolder = "ScriptsSQL";
            public const String mainFolderFix = "FixedSQL";
            public const String SchemasDB = "schemas";
            public const String DBDirectory = "db_directory";
            public const String DB_Directory = "DB_Directory";
            public const String addCatalogos = "add_catalogos";
            public const String ADDCatalogos = "ADD_Catalogos";
            public const String Master = "Master";
            public const String Content = "Content";
            public const String DocumentMetadata = "DocumentMetadata";
        }

        public static class fileScript
        {
            public const String inventoryFile = "inventory.txt";
            public const String createDatabase = "createDatabase.sql";
        }
    }
}

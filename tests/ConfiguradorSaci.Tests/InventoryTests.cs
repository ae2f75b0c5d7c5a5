/*
 * Checks the script inventories that the script applier loads from its own assembly.
 * DictionaryMapScripts must have configDictionary called before its lists are read. It then gives
 * the run order for the schema and master folders and an empty list for the directory folder. The
 * fix map's schema list is the normal one without the templates table script. The second half
 * checks that every listed file, each create script and the InLineObj2019.xml file exist as
 * manifest resource names.
 */
using System.Linq;
using ScriptApplier.Common;
using ScriptApplier.MapConfig;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class InventoryTests
    {
        [Fact]
        public void InventoryMaps_ListEachFolderInOrderFromTheEmbeddedScripts()
        {
            // The map is a shared instance, so loading it here also affects any other use in the
            // same process.
            var scripts = DictionaryMapScripts.Instance;
            scripts.configDictionary();
            Assert.Equal(new[] { "Schema_T_DB_Templates.sql", "Schema_SP_GetSchemaVersion.sql", "Schema_SP_ValidateDB.sql" },
                scripts.getInstanceScript(ParameterStatic.folderTemplates.SchemasDB));
            Assert.Equal(new[] { "spBackupDB.sql", "spRestoreDB.sql", "spGetHearderBackup.sql", "spGetFileListBackup.sql" },
                scripts.getInstanceScript(ParameterStatic.folderTemplates.Master));
            // The create script runs apart, from master, before the folder's own scripts.
            Assert.Empty(scripts.getInstanceScript(ParameterStatic.folderTemplates.DBDirectory));
            Assert.Equal(new[] { "Schema_SP_GetSchemaVersion.sql", "Schema_SP_ValidateDB.sql" },
                DictionaryMapFixScripts.Instance.getInstanceScript(ParameterStatic.folderTemplates.SchemasDB));

            string[] resources = typeof(DictionaryMapScripts).Assembly.GetManifestResourceNames();
            // Manifest resource names join the assembly prefix, the folder and the file name with
            // dots. For example, "ScriptApplier.ScriptsSQL." + folder + "." + file.
            foreach (string folder in new[] { ParameterStatic.folderTemplates.DBDirectory, ParameterStatic.folderTemplates.addCatalogos })
                Assert.Contains("ScriptApplier.ScriptsSQL." + folder + "." + ParameterStatic.fileScript.createDatabase, resources);
            foreach (string folder in new[] { ParameterStatic.folderTemplates.SchemasDB, ParameterStatic.folderTemplates.Master })
                Assert.All(scripts.getInstanceScript(folder), file => Assert.Contains("ScriptApplier.ScriptsSQL." + folder + "." + file, resources));
            // Fix scripts live under a separate FixedSQL.schemas prefix, not under their folder
            // name from ScriptsSQL.
            Assert.All(DictionaryMapFixScripts.Instance.getInstanceScript(ParameterStatic.folderTemplates.SchemasDB),
                file => Assert.Contains("ScriptApplier.FixedSQL.schemas." + file, resources));
            Assert.Contains("ScriptApplier.ScriptsSQL.InLineObj2019.xml", resources);
        }
    }
}

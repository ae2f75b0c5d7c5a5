/*
 * Keeps a SQLite table of diagnoser messages in a database under the Program Files folder and
 * starts a separate viewer process to show them. SetMessage first retires the newest active row
 * through UpdateMessage, then inserts the new text as active, then starts the viewer if no process
 * of that name is running. Each static method opens its own short-lived context, whose constructor
 * creates the database when it is missing. Errors in SetMessage and UpdateMessage are written to
 * standard error and swallowed. DeleteContext removes the database file so the next context starts
 * from an empty table.
 */
using Britevex.Diagnostic.Conector.DiagnoserMessage;
using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Schema.EnumLists;
using Microsoft.EntityFrameworkCore;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace DiagnoserMessages
{
    public class DiagnoserMessageConext : DbContext
    {
        /// <summary>
        /// On a 64-bit OS this picks the x86 Program Files folder, on a 32-bit OS the only Program
        /// Files folder.
        /// </summary>
        private static readonly string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        /// <summary>
        /// Shared by the SQLite connection in OnConfiguring and by DeleteContext, so both act on
        /// the same file.
        /// </summary>
        private static readonly string PathDB = Path.Combine(prog, @"ConectorPelvefen", "diagnoser_messages.db");
        private const string DBName = "diagnoser_messages.db";
        public DbSet<DiagnoserMessage> DiagnoserMessages { get; set; }

        /// <summary>
        /// Each new context makes sure the database and schema exist before any query runs;
        /// EnsureCreated runs before Migrate.
        /// </summary>
        public DiagnoserMessageConext()
        {
            Database.EnsureCreated();
            Database.Migrate();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Data Source={PathDB}");
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Maps the entity to the "Messages" table with MessageID as its key.
            modelBuilder
                .Entity<DiagnoserMessage>()
                .ToTable("Messages").HasKey(m => m.MessageID);
        }

        #region Methods

        /// <summary>
        /// Método utilzado para inserter un nuevo mensaje.
        /// </summary>
        /// <param name="msg">Mensaje o texto a escribir</param>
        /// <param name="imageTypeEnum">Tipo de imagen que se agregará al mensaje.</param>
        /// <param name="userIdShowWindows">En caso de comunicar con ventanas externas el id del usuario.</param>
        public static void SetMessage(string msg, DiagnoserImageTypeEnum imageTypeEnum, int userIdShowWindows)
        {
            try
            {
                // Marks the latest active message inactive before the insert, so the new row
                // becomes the newest active one.
                UpdateMessage(false);

                using (var db = new DiagnoserMessageConext())
                {
                    var message = new DiagnoserMessage()
                    {
                        Message = msg,
                        IsActive = "1",
                        MessageType = imageTypeEnum,
                        CreateDate = DateTime.Now.ToString(),
                        ModifyDate = string.Empty,
                    };

                    db.DiagnoserMessages.Add(message);
                    db.SaveChanges();
                }

                // Runs only after SaveChanges, so the new row is already stored when the viewer is
                // started.
                ExecuteDiagnoserMessage(userIdShowWindows);
            }
            catch (Exception ex)
            {
                // Any failure, whether in the database or in starting the process, ends here and
                // is not rethrown.
                Console.Error.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Método utilizado para actualizar el último mensaje.
        /// </summary>
        public static void UpdateMessage(bool retardo)
        {
            try
            {
                // With retardo true the call waits five seconds first, so the current message
                // stays active that long.
                if (retardo)
                {
                    Thread.Sleep(5000);
                }
                using (var db = new DiagnoserMessageConext())
                {
                    // Takes the active row with the highest MessageID; any older rows still marked
                    // "1" are left as they are.
                    var message = db.DiagnoserMessages
                        .Where(x => x.IsActive == "1")
                        .OrderByDescending(m => m.MessageID)
                        .FirstOrDefault();

                    // With no active row nothing is changed or saved.
                    if (message != null)
                    {
                        message.IsActive = "0";
                        message.ModifyDate = DateTime.Now.ToString();
                        db.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.Write(ex.ToString());
            }
        }

        public static bool DeleteContext()
        {
            // Returns whatever DeleteFileIfExists reports for the database path.
            var fileUtil = new FileSystemUtil();
            return fileUtil.DeleteFileIfExists(PathDB);
        }

        /// <summary>
        /// Método para ejecutar la aplicación que muestra los mensajes del instalador de actualizaciones.
        /// </summary>
        private static void ExecuteDiagnoserMessage(int userIdShowWindows = 0)
        {
            var programFiles = Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86
                : Environment.SpecialFolder.ProgramFiles;

            var prog = Environment.GetFolderPath(programFiles);
            var path = Path.Combine(prog, @"ConectorPelvefen\DiagnoserMessageBuild\DiagnoserMessages.exe");

            // The name is matched without ".exe"; if any process of that name is running, no
            // second viewer is started.
            if (Process.GetProcessesByName("DiagnoserMessages").Length == 0)
            {
                var info = new ProcessStartInfo
                {
                    CreateNoWindow = false,
                    UseShellExecute = false,
                    FileName = path
                };

                // Disposing only releases the Process handle; the started program keeps running.
                using (var p = Process.Start(info)) { p.Dispose(); }
            }
        }
        #endregion
    }
}

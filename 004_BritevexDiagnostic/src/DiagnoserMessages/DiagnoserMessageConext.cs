/*
 * Stores desktop notices in a SQLite database and starts a separate viewer executable in an
 * interactive user session to show them. SetMessage creates the database if needed, inserts an
 * active row, then launches the viewer through PsExec unless a DiagnoserMessages process is
 * already running. UpdateMessage waits five seconds and marks the newest active row inactive, so a
 * caller that calls SetMessage and then UpdateMessage leaves the notice active for about five
 * seconds. Every failure, including having no session to show it in, is written to the console and
 * swallowed, so callers get no signal.
 */
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.WebApp.DiagnoserMessage;

using Microsoft.EntityFrameworkCore;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DiagnoserMessages
{
    /// <summary>
    /// SQLite context for desktop notices, stored in the pelvefen folder under Program Files (x86)
    /// on 64-bit Windows, otherwise under Program Files.
    /// </summary>
    public class DiagnoserMessageConext : DbContext
    {
        private const string DBName = "diagnoser_messages.db";
        /// <summary>
        /// Computed once per process and used for both the database path and the viewer path in
        /// ExecuteDiagnoserMessage, so both resolve under the same pelvefen folder.
        /// </summary>
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static readonly string PathDB = Path.Combine(prog, "pelvefen", DBName);

        public DbSet<Britevex.Diagnostic.WebApp.DiagnoserMessage.DiagnoserMessage> diagnoserMessages { get; set; }
        public DiagnoserMessageConext() { }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            => optionsBuilder.UseSqlite($"Data Source={PathDB}");

        protected override void OnModelCreating(ModelBuilder model)
        {
            // Maps the entity to the Messages table keyed by MessageID; UpdateMessage relies on
            // that key for Max and Find.
            model.Entity<Britevex.Diagnostic.WebApp.DiagnoserMessage.DiagnoserMessage>()
                           .ToTable("Messages")
                           .HasKey(m => m.MessageID);
        }
        public static void SetMessage(string msg, DiagnoserImageTypeEnum imageTypeEnum, int userIdShowWindows)
        {
            try
            {
                using (DiagnoserMessageConext db = new DiagnoserMessageConext())
                {
                    db.Database.EnsureCreated();
                    db.Database.Migrate();

                    // The flags are strings: "1" marks a notice active, and UpdateMessage sets
                    // "0". Dates are stored with DateTime.ToString in the current culture.
                    Britevex.Diagnostic.WebApp.DiagnoserMessage.DiagnoserMessage data = new Britevex.Diagnostic.WebApp.DiagnoserMessage.DiagnoserMessage
                    {
                        Message = msg,
                        IsActive = "1",
                        MessageType = imageTypeEnum,
                        CreateDate = DateTime.Now.ToString(),
                        ModifyDate = String.Empty
                    };

                    db.diagnoserMessages.Add(data);

                    db.SaveChanges();

                    // Runs after SaveChanges, so the row is already stored even when the launch
                    // throws; that exception lands in the catch below.
                    ExecuteDiagnoserMessage(userIdShowWindows);
                }
            }
            catch (Exception ex) { Console.Write(ex.ToString()); }
        }

        public static void UpdateMessage()
        {
            try
            {
                Thread.Sleep(5000);
                using (DiagnoserMessageConext db = new DiagnoserMessageConext())
                {
                    // The highest active MessageID stands for the newest notice. When no row is
                    // active, Max over the empty sequence throws, the catch absorbs it, and
                    // nothing changes.
                    int lastMessageID = db.diagnoserMessages
                        .Where(x => x.IsActive == "1")
                        .Max(x => x.MessageID);
                    var data = db.diagnoserMessages.Find(lastMessageID);

                    data.IsActive = "0";
                    data.ModifyDate = DateTime.Now.ToString();

                    db.SaveChanges();
                }
            }
            catch (Exception ex) { Console.Write(ex.ToString()); }
        }

        private static void ExecuteDiagnoserMessage(int userIdShowWindows = 0)
        {
            // Only the first session returned is used. An empty list throws, and SetMessage's
            // catch absorbs it.
            List<int> sessions = Britevex.Diagnostic.Common.Utils.BritevexUtil.obtenerSesionesProcesos();
            if (sessions.Count == 0) { throw new Exception(); }
            int session = sessions[0];

            string psExecPath = Path.Combine(Britevex.Diagnostic.Common.Utils.BritevexUtil.GetPelvefenBasePath(), "PSTools", "PsExec.exe");
            string diagnoserMessagePath = Path.Combine(prog, "pelvefen", "DiagnoserMessageBuild", "DiagnoserMessages.exe");
            // PsExec runs the viewer in that session (-i) with an elevated token (-h), without a
            // EULA prompt or banner. The path is quoted because the Program Files folder contains
            // spaces.
            string psExecCommand = string.Format(" -i {0} -h -accepteula -nobanner \"{1}\"", session, diagnoserMessagePath);

            // When a viewer process already exists, nothing is launched and the new row is only
            // stored.
            var prcList = System.Diagnostics.Process.GetProcessesByName("DiagnoserMessages");
            bool existsPrc = prcList.Length > 0;

            if (!existsPrc)
            {
                var startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.CreateNoWindow = false;
                startInfo.UseShellExecute = false;
                startInfo.FileName = psExecPath;
                startInfo.Arguments = psExecCommand;
                // Disposing the Process object neither waits for PsExec nor ends it, so this
                // returns right after the start.
                using (var exeProcess = System.Diagnostics.Process.Start(startInfo)) { }
            }
        }
    }
}

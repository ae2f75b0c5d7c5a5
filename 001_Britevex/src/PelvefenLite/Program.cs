/*
 * Command-line entry point that turns one pipe-separated argument into connector parameters, runs
 * the requested action through the connector manager, and prints the result as a single line on
 * standard output. Message events from both managers are routed into the diagnoser message store.
 * RunAsAdmin runs for every well-formed argument, and a failed write probe blocks every action
 * except CheckUpdate and Download. Telemetry traces run as tasks that are all awaited before
 * printing. For DataHelp with the "rtf" flag, HTML help is converted into an RTF file whose path
 * becomes the printed result.
 */
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.Diagnostic;
using Britevex.Diagnostic.Core.Diagnostic.Interface;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using DiagnoserMessages;
using Microsoft.ApplicationInsights.DataContracts;
using Newtonsoft.Json;
using SautinSoft;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PelvefenLite
{
    class Program
    {
        static void Main(string[] args)
        {
            var updaterManager = new UpdaterManager();
            IConectorManager conectorManager = new ConectorManager(updaterManager);
            ConectorParams conectorParams = new ConectorParams();
            // Whatever this holds is printed in finally; it stays empty when the argument contains
            // no '|'.
            var myJson = string.Empty;
            var tasks = new List<Task>();

            // Handlers are attached before any action runs, so messages raised during
            // ExecuteAction reach the store.
            updaterManager.OnDiagnoserSetMessage += OnDiagnoserSetMessage;
            updaterManager.OnDiagnoserUpdateMessage += OnDiagnoserUpdateMessage;
            conectorManager.OnDiagnoserSetMessage += OnDiagnoserSetMessage;
            conectorManager.OnDiagnoserUpdateMessage += OnDiagnoserUpdateMessage;
            try
            {
                // With no arguments this throws IndexOutOfRangeException, which the catch below
                // turns into a failure JSON.
                var param = args[0];
                // Example: "ABC|Download|1" gives System "ABC", Action Download and DownloadMode
                // "1"; positions 3 to 8 are absent, so those fields are null and ConvertToRTF is
                // false.
                if (param.Length > 0 && param.Contains("|"))
                {
                    var listParam = param.Split('|').ToList();
                    conectorParams.System = listParam[0];
                    // An action name that is not a ConectorAction member throws here and is
                    // reported by the catch.
                    conectorParams.Action = (ConectorAction)Enum.Parse(typeof(ConectorAction), listParam[1]);
                    conectorParams.DownloadMode = GetParamValue(listParam, 2);
                    conectorParams.EnabledConector = GetParamValue(listParam, 3);
                    conectorParams.Version = GetParamValue(listParam, 4);
                    // Only a sixth token exactly equal to "rtf" turns conversion on.
                    conectorParams.ConvertToRTF = listParam.Count > 5 && listParam[5] == "rtf";
                    conectorParams.Message = GetParamValue(listParam, 6);
                    conectorParams.VersionServer = GetParamValue(listParam, 7);
                    conectorParams.VersionSPServer = GetParamValue(listParam, 8);

                    // RunAsAdmin is evaluated first, so the write probe runs even for CheckUpdate
                    // and Download, whose outcome it then ignores.
                    if (!RunAsAdmin() && !new Enum[] { ConectorAction.CheckUpdate, ConectorAction.Download }.Contains(conectorParams.Action))
                    {
                        myJson = JsonConvert.SerializeObject(new UpdateResult()
                        {
                            EjecutaUpdate = false,
                            MostrarDialogo = false,
                            Mensaje = "Se requiere ejecutar la aplicación con permisos de Administrador para que Actualizador BriteVex® pueda ejecutarse"
                        });
                        // The return still passes through finally, so the refusal JSON is printed.
                        return;
                    }

                    tasks.Add(AddTask($"Inicia proceso parámetro {conectorParams.Action} del conector, producto {conectorParams.System}"));
                    // Deletes the stored messages before the action, so it starts with an empty
                    // message table.
                    DiagnoserMessageConext.DeleteContext();
                    myJson = conectorManager.ExecuteAction(conectorParams);

                    if (conectorParams.Action == ConectorAction.DataHelp && conectorParams.ConvertToRTF)
                    {
                        // A result that already ends in ".rtf" is passed through unchanged;
                        // anything else is treated as HTML.
                        if (!myJson.EndsWith(".rtf"))
                        {
                            myJson = ConvertHtmlToRtf(myJson);
                        }
                    }

                    tasks.Add(AddTask($"Termina proceso parámetro {conectorParams.Action} del producto {conectorParams.System}. Resultado: {myJson}"));
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an InstallUpdateResult with Result false and the exception
                // message.
                myJson = JsonConvert.SerializeObject(new InstallUpdateResult()
                {
                    Mensaje = ex.Message.ToString(),
                    Result = false
                });

                tasks.Add(AddTask($"Ocurrio un error durante el proceso de actualización, {ex.Message}"));
            }
            finally
            {
                // Waits for every telemetry task before printing, so the JSON is written after the
                // traces finish.
                Task.WaitAll(tasks.ToArray());
                // UTF-8 output keeps accented characters in the messages intact.
                Console.OutputEncoding = Encoding.UTF8;
                Console.WriteLine(myJson);
            }
        }

        private static void OnDiagnoserSetMessage(string msg, DiagnoserImageTypeEnum imageTypeEnum, int userIdShowWindows)
        {
            DiagnoserMessageConext.SetMessage(msg, imageTypeEnum, userIdShowWindows);
        }

        private static void OnDiagnoserUpdateMessage(int millisecondsTimeout)
        {
            // The timeout only acts as a flag: any positive value gives the fixed five-second
            // delay, while zero or a negative value gives none.
            DiagnoserMessageConext.UpdateMessage(millisecondsTimeout > 0);
        }

        /// <summary>
        /// Writes the RTF to a fixed file in the install folder and returns that path even when
        /// OpenHtml fails and nothing is written.
        /// </summary>
        private static string ConvertHtmlToRtf(string html)
        {
            var programFiles = Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86
                : Environment.SpecialFolder.ProgramFiles;

            var prog = Environment.GetFolderPath(programFiles);
            var path = Path.Combine(prog, @"ConectorPelvefen\carta_tecnica.rtf");

            // A plain text replace, so every "h3" in the HTML becomes "h4", not only heading tags.
            html = html.Replace("h3", "h4");
            // Adds two line breaks after the end of every list.
            html = html.Replace("</ul>", "</ul><br/><br/>");

            HtmlToRtf c = new HtmlToRtf();
            var open = c.OpenHtml(html);

            if (open)
            {
                var text = c.ToRtf();
                // Replaces these font names throughout the RTF with Karla.
                text = text.Replace("Times New Roman", "Karla");
                text = text.Replace("Courier New", "Karla");
                text = text.Replace("Calibri", "Karla");
                // The order matters: fs22 becomes fs20 before fs24 becomes fs22; reversed, fs24
                // would end up as fs20.
                text = text.Replace("fs22", "fs20");
                text = text.Replace("fs24", "fs22");

                // Cuts the RTF at the last "clic aqu" and rewrites its tail, closing the open
                // groups and the final paragraph.
                if (text.LastIndexOf("clic aqu") > 0)
                {
                    // Four extra line groups are added only when the RTF is shorter than 10290
                    // characters; otherwise none are added.
                    string cad = text.Length < 10290 ? @"{\f0\ltrch\fs20\line}{\f0\ltrch\fs20\line}{\f0\ltrch\fs20\line}{\f0\ltrch\fs20\line}" : "";
                    string add = @"clic aqu\'ed}}}\f0\ltrch\fs20\par\pard\plain\sb0\sa0\sl240\slmult1\widctlpar" + cad
                        + @"{\f1\ltrch\fs22\cf1\ulc1 \'a0}\f0\ltrch\fs20\par}";

                    text = text.Substring(0, text.LastIndexOf("clic aqu")) + add;
                }
                else if (text.Contains("informaci"))
                {
                    // Contains guarantees that LastIndexOf finds a match, so the Substring cut is
                    // in range; the tail is rebuilt from that word.
                    text = text.Substring(0, text.LastIndexOf("informaci"))
                        + @"informaci\'f3n \'a0}\f0\ltrch\fs20\par}";
                }

                // Overwrites the same carta_tecnica.rtf on every conversion.
                File.WriteAllText(path, text);
            }

            return path;
        }

        private static string GetParamValue(List<string> param, int index)
        {
            // Missing positions yield null rather than throwing.
            return param.Count > index ? param[index] : null;
        }

        private static Task AddTask(string message)
        {
            // Each trace runs on a pool task that is collected in Main's list and awaited in
            // finally.
            return Task.Factory.StartNew(() => TrackingUtil.TrackTrace(new TraceTelemetry()
            {
                Message = message,
                Timestamp = DateTime.Now,
                SeverityLevel = SeverityLevel.Information
            }));
        }

        /// <summary>
        /// Checks write access by creating and deleting a file in the install folder. Only
        /// UnauthorizedAccessException returns false; any other I/O error propagates to Main's
        /// catch.
        /// </summary>
        private static bool RunAsAdmin()
        {
            try
            {
                var programFiles = Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86
                    : Environment.SpecialFolder.ProgramFiles;

                var prog = Environment.GetFolderPath(programFiles);
                var path = Path.Combine(prog, @"ConectorPelvefen\test.txt");

                var fs = File.Create(path);
                fs.Close();
                File.Delete(path);

                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Unlike AddTask, this trace is sent synchronously before returning.
                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"No cuenta con permisos de administrador: excepción {ex.Message} en le método RunAsAdmin",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                return false;
            }
        }
    }
}

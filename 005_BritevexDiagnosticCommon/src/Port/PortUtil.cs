/*
 * Checks ports in two ways. IsOpen attempts a direct TCP connection. PortIsOpen and
 * TCPPortSQLServer run the external PortQry.exe hidden, capture its standard output and search the
 * output lines for fixed text. PortIsOpen reports true only for a LISTENING status.
 * TCPPortSQLServer queries UDP 1434 on localhost and reads the TCP port listed after a named
 * instance. Open and Close are built from IsOpen and IsClose. IsOpen logs and swallows outer
 * failures, while PortIsOpen and TCPPortSQLServer let exceptions reach the caller.
 */
using System.Net.Sockets;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using BritevexUtils = Britevex.Diagnostic.Common.Utils.BritevexUtil;
using Microsoft.ApplicationInsights.DataContracts;
using Britevex.Diagnostic.Tracking;

namespace Britevex.Diagnostic.Common.Port
{
    public class PortUtil
    {
        /// <summary>
        /// Answers by making a real connection: true only when Connect returns, which blocks until
        /// the attempt succeeds or fails. The client is disposed at the end of the using block
        /// either way.
        /// </summary>
        public static bool IsOpen(string host, string port)
        {
            bool result = false;

            try
            {
                using (TcpClient tcpclient = new TcpClient())
                {
                    try
                    {
                        // A port string that is not an integer, such as "abc", throws
                        // FormatException inside this inner try and so returns false, like a
                        // refused connection. Only failures outside the inner try reach the outer
                        // catch and telemetry.
                        tcpclient.Connect(host, Int32.Parse(port));
                        result = true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Timestamp = DateTime.Now,
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = ex.Message,
                    Exception = ex,
                    SeverityLevel = SeverityLevel.Critical
                });
            }

            return result;
        }

        /// <summary>
        /// Returns true for every host and port without probing anything.
        /// </summary>
        public static bool IsClose(string host, string port)
        {
            return true;
        }

        /// <summary>
        /// Returns false when IsClose reports the port closed; otherwise it returns the result of a
        /// live IsOpen probe.
        /// </summary>
        public static bool Open(string host, string port, int timeout)
        {
            if (IsClose(host, port)) { return false; }

            return IsOpen(host, port);
        }

        /// <summary>
        /// Returns false when a live connect succeeds; otherwise it returns IsClose's answer.
        /// </summary>
        public static bool Close(string host, string port, int timeout)
        {
            if (IsOpen(host, port)) { return false; }

            return IsClose(host, port);
        }

        /// <summary>
        /// Host, protocol and port are passed to the external tool as quoted arguments. The result
        /// is true only when the first output line mentioning "&lt;PROTOCOL&gt; port" has the exact
        /// status text LISTENING after its first colon.
        /// </summary>
        public static bool PortIsOpen(string Host, string ProtocolType, string Port)
        {
            string PortStatus = string.Empty;
            bool RetVale = false;
            try
            {
                TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format("Estableciendo parametros en el método {0} de la clase PortUtil", MethodBase.GetCurrentMethod().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                // Each value goes through QuoteArgument, so a host of db01 becomes -n "db01" and
                // embedded quotes cannot split the argument.
                var Parameters = " -n " + QuoteArgument(Host) + " -p " + QuoteArgument(ProtocolType) + " -e " + QuoteArgument(Port);

                Process process = new Process();
                // No directory is given, so the executable is located by the process-launch search
                // rules. If it cannot be found, Start throws, and the catch below logs and
                // rethrows.
                process.StartInfo.FileName = "PortQry.exe";
                process.StartInfo.Arguments = Parameters;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                // Output is read before waiting for exit so the tool cannot stall on a full pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // ProtocolType "udp" gives "UDP port". The match is case-sensitive, and only the
                // first line containing that text is used.
                string targetString = ProtocolType.ToUpper() + " port";

                var PortStatusFound = output
                .Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                .FirstOrDefault(x => x.Contains(targetString));

                var FindUDPStatus = PortStatusFound?.ToString();

                TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format("Se encontro información del puerto {1} en el método {0} de la clase PortUtil", MethodBase.GetCurrentMethod().Name, Port),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                // For a line such as "TCP port 80 (http service): LISTENING", the second
                // colon-separated segment trimmed gives "LISTENING". A line without a colon leaves
                // the result false.
                if (FindUDPStatus != null && FindUDPStatus.Contains(':'))
                {
                    PortStatus = FindUDPStatus.Split(':')[1].Trim();
                    TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = string.Format("El valor del puerto {2} en el método {0} de la clase PortUtil es {1}", MethodBase.GetCurrentMethod().Name,PortStatus, Port),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });

                    // The comparison is exact, so any other status text, including one that merely
                    // contains LISTENING, returns false.
                    if (PortStatus == "LISTENING")
                    {
                        RetVale = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format("Se generó la excepción {0} en el método {1} de la clase PortUtil", ex.Message, MethodBase.GetCurrentMethod().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Critical
                });
                // Rethrowing after logging makes a launch or parse failure visible to the caller
                // instead of reading as a closed port.
                throw;
            }

            return RetVale;
        }

        /// <summary>
        /// Removes every double quote and any trailing backslashes, then wraps the value in quotes;
        /// null becomes "". A trailing backslash would otherwise escape the closing quote in
        /// Windows argument parsing. For example, C:\dir\ becomes "C:\dir".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\') + "\"";
        }

        /// <summary>
        /// Finds the output line exactly equal to "InstanceName &lt;name&gt;". It then takes the
        /// first line at or after it that contains "tcp" and parses the second space-separated
        /// token as the port. It returns 0 when the instance or a tcp line is not found.
        /// </summary>
        public static int TCPPortSQLServer(string InstanceName)
        {
            int ReturnValue = 0;
            string targetString = string.Empty;
            try
            {
                TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format("Estableciendo parametros en el método {0} de la clase PortUtil", MethodBase.GetCurrentMethod().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                Process process = new Process();
                process.StartInfo.FileName = "PortQry.exe";
                // The arguments are fixed to query UDP port 1434 on localhost, so only local
                // instances are examined.
                process.StartInfo.Arguments = "-n localhost -p udp -e 1434";
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.Start();
                var s = process.StandardOutput.ReadToEnd()
                    .Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                process.WaitForExit();

                // The match is whole-line equality, so the instance name must match exactly,
                // including case and spacing. For example, "InstanceName INST1".
                targetString = "InstanceName " + InstanceName;

                // When the instance line is missing the index is past the end, so nothing is
                // searched below and 0 is returned.
                var ServerIndex = s
                    .Select((v, i) => new { Index = i, Value = v })
                    .Where(p => p.Value == targetString)
                    .Select(p => p.Index).DefaultIfEmpty(s.Length).First();

                // Skipping to the matched line makes the tcp search below start at that instance's
                // block.
                var st = s.Skip(ServerIndex).ToArray();

                TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format("La instancia {1} fue encontrada en el método {0} de la clase PortUtil", MethodBase.GetCurrentMethod().Name, InstanceName),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                targetString = "tcp";


                // The search for lowercase "tcp" is case-sensitive. A line such as "tcp 1433"
                // splits into "tcp" and "1433" and returns 1433. A non-numeric second token makes
                // int.Parse throw, and that exception is rethrown.
                var TcpPot = st
                    .FirstOrDefault(x => x.Contains(targetString));
                var TXValor = TcpPot?.ToString();

                if (TXValor != null && TXValor.Contains(' '))
                {
                    ReturnValue = int.Parse(TXValor.Split(' ')[1].Trim());
                    TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = string.Format("Se obtuvo el número de puerto {2} de la instancia {1} en el método {0} de la clase PortUtil", MethodBase.GetCurrentMethod().Name, InstanceName, ReturnValue),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });
                }

            }
            catch (Exception)
            {

                // Unlike PortIsOpen, failures here are rethrown without being logged.
                throw;
            }

            return ReturnValue;
        }
    }
}

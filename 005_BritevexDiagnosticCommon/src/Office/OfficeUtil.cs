/*
 * Reads Excel's current-version ProgID from HKEY_CLASSES_ROOT, takes the text after its last dot
 * as the major version, and maps that number to an OfficeList name through StringVersion. Both
 * methods catch every exception, send it to TrackingUtil as critical telemetry and return whatever
 * they had built so far. A failed lookup shows up as a null or empty value, not as an exception.
 */
using System;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Win32;

namespace Britevex.Diagnostic.Common.Office
{
    public class OfficeUtil
    {
        public OfficeUtil()
        {
        }

        /// <summary>
        /// Returns the raw major version and its catalog name. For example, a CurVer of
        /// "Excel.Application.16" splits into three parts; the last part, "16", becomes version,
        /// and StringVersion("16") gives the name of OfficeList.Office2016.
        /// </summary>
        public (string version, string stringVersion) GetInstalledExcelVersion()
        {
            string version = null;
            string stringVersion = string.Empty;
            try
            {
                RegistryUtil registryUtil = new RegistryUtil();
                string[] excelProgIds = null;
                string excelProgId = null;

                // Path.Combine builds the subkey path Excel.Application\CurVer with the Windows
                // separator. The empty value name reads the key's default value.
                excelProgId = registryUtil.Read(Registry.ClassesRoot, System.IO.Path.Combine("Excel.Application", "CurVer"), "");
                if (excelProgId != null)
                    excelProgIds = excelProgId.Split('.');
                // Split on a non-null string always returns at least one element. A ProgID with no
                // dot therefore yields the whole string as the version.
                if (excelProgIds != null && excelProgIds.Length != 0)
                    version = excelProgIds[excelProgIds.Length - 1];
                // When no ProgID was read, version is still null here. int.Parse inside
                // StringVersion throws ArgumentNullException, which StringVersion logs itself
                // before returning the empty string.
                stringVersion = StringVersion(version);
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
            // If the registry read throws, version is still null and stringVersion is still empty.
            return (version, stringVersion);
        }
        public string StringVersion(string version)
        {
            string versionCatalog = string.Empty;
            try
            {
                // int.Parse throws on null or non-numeric text; that exception is logged below and
                // the empty string is returned. The cases handle 9 to 12 and 14 to 17, so a parsed
                // 13 or any other number also returns the empty string.
                switch (int.Parse(version))
                {
                    case int val when val.Equals(9):
                        versionCatalog = OfficeList.Office2000.ToString();
                        break;
                    case int val when val.Equals(10):
                        versionCatalog = OfficeList.Office2002.ToString();
                        break;
                    case int val when val.Equals(11):
                        versionCatalog = OfficeList.Office2003.ToString();
                        break;
                    case int val when val.Equals(12):
                        versionCatalog = OfficeList.Office2007.ToString();
                        break;
                    case int val when val.Equals(14):
                        versionCatalog = OfficeList.Office2010.ToString();
                        break;
                    case int val when val.Equals(15):
                        versionCatalog = OfficeList.Office2013.ToString();
                        break;
                    case int val when val.Equals(16):
                        versionCatalog = OfficeList.Office2016.ToString();
                        break;
                    case int val when val.Equals(17):
                        versionCatalog = OfficeList.Office2019.ToString();
                        break;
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
            return versionCatalog;
        }
    }
}

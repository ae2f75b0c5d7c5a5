/*
 * Renders a document PDF into a configured temporary folder and returns the file's bytes.
 * createPdf checks the folder setting and output name, and confines the output path to that
 * folder. buildPDF then chooses a report template and subfolder from the calling application and,
 * for some applications, from the stored document's Type_Otro field looked up via
 * searchDocumentADD. It builds a selection string and a '■'-separated parameter string, calls
 * ReportingServices.GetDocumentPDF, and reads the written file back. Every failure path returns
 * null instead of throwing, which Delivery turns into 204.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Reflection;


using DSLCommon;
using DSLCommon.ErrorHandling;
using DSLCommon.Parameters;
using DSLCommon.Utilities;
using IWCSQLStorage.Repository;
using IWCSQLStorage.SQLQM;
using IWCDelivery.Entities;
using IWCDelivery.ProviderTemplate;
using Reporting;

namespace IWCDelivery.Repository
{
    public class PDFRepository : RepositoryBase
    {

        public string _guidCompany { get; set; }
        public string _guidDocument { get; set; }
        

        /// <summary>
        /// The company GUID also goes to the base, which is what _dataContext queries use. The
        /// document GUID is kept for the lookup and the selection string.
        /// </summary>
        public PDFRepository(string guidCompany, string guidDocument) : base(guidCompany)
        {
            _guidCompany = guidCompany;
            _guidDocument = guidDocument;
        }

        /// <summary>
        /// filename is set only when a PDF path was accepted and is reset to empty on rejection.
        /// For outputFileName "factura1" it becomes "factura1.pdf".
        /// </summary>
        public byte[] createPdf(InputDeliveryPdf data, string application, out string filename)
        {
            var temporallyDir = ConfigUtil.Instance.getAppSettingValue("Saci", "temporally");
            filename = string.Empty;
            if (temporallyDir.Equals(string.Empty))
            {
                LoggerMessage<PDFRepository>.loggerError(MethodBase.GetCurrentMethod().Name, "Error a recuperar el nombre del folder temporal", this);
                return null;
            }
            if (data.outputFileName == null || data.outputFileName.Equals(string.Empty))
            {
                LoggerMessage<PDFRepository>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al recuperar el nombre del documento", this);
                return null;
                
            }

            filename = string.Format("{0}.{1}", data.outputFileName, DocumentType.PDF.ToString().ToLower());
            string fullFileName = Path.Combine(temporallyDir, filename);
            // Rejects output names that resolve outside the temporary folder, for example ones
            // containing "..\" segments or an absolute path, which Path.Combine would otherwise
            // honour.
            if (!isInsideFolder(temporallyDir, fullFileName))
            {
                LoggerMessage<PDFRepository>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al recuperar el nombre del documento", this);
                filename = string.Empty;
                return null;
            }
            return buildPDF(data, application, fullFileName);
        }

        private static bool isInsideFolder(string baseDir, string fullPath)
        {
            string basePath = Path.GetFullPath(baseDir);
            // The trailing separator matters. Without it, base "C:\tmp" would also accept
            // "C:\tmp2\x.pdf" as a prefix match.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private byte[] buildPDF(InputDeliveryPdf data, string application, string fullFileName)
        {
            LoggerMessage<PDFRepository>.loggerStart(MethodBase.GetCurrentMethod().Name, "Inicia el proceso para recuperar el PDF de un documento", this);
            Byte[] result = null;
            string aFormatoReporte = "Plantilla_Generica_CFDI.rdl";
            string lfolder = "";
            string sqlExe = "";
            try
            {
                // Removing a file left over from an earlier run means the later ReadAllBytes can
                // only read this call's output. If rendering writes nothing, the read throws and
                // the method returns null.
                this.deleteFile(fullFileName);
                // toEnum throws on an unknown value. That exception is caught below and yields a
                // null result, though BuildPDF has already validated this field.
                TipoDocumentoFDD tipoDoc = toEnum<TipoDocumentoFDD>(data.tipoDocumentFDD);
                // Any model document type, folio or serie overrides the requested type, so the
                // document is then selected by model, series and folio instead of by GUID.
                if (data.tipoDocumento != ModelDocument.None || !data.folio.Equals(string.Empty) || !data.serie.Equals(string.Empty))
                {
                    tipoDoc = TipoDocumentoFDD.OtrosDocumentos;
                }
                var appName = toEnum<DeliveryType>(application);


                // Folder and template start as empty and "Plantilla_Generica_CFDI.rdl". SACI,
                // REPORTING and DIGITALSTORAGE keep both defaults. For the other branches a
                // non-empty templateFileName from the request replaces whatever was chosen.
                switch (appName)
                {
                    case DeliveryType.BANCOS:
                        // Starts as "BANCOS\", but the lookup replaces it with "Bancos\" or
                        // "Comercial\" whenever the document row is found.
                        lfolder = appName.ToString()+ @"\";
                        searchBankORCommercialDocument(ref aFormatoReporte, ref lfolder);
                        aFormatoReporte = (data.templateFileName != "") ? data.templateFileName : aFormatoReporte;
                        break;

                    case DeliveryType.PUNTODEVENTA:
                    case DeliveryType.ADMINPAQ:
                    case DeliveryType.FACTURAELECTRONICA:
                        lfolder = @"Comercial\";
                        searchBankORCommercialDocument(ref aFormatoReporte, ref lfolder);
                        aFormatoReporte = (data.templateFileName != "") ? data.templateFileName : aFormatoReporte;
                        break;

                    case DeliveryType.CONTABILIDAD:
                        lfolder = appName.ToString() + @"\";
                        searchAccountingDocument(ref aFormatoReporte, ref lfolder);
                        aFormatoReporte = (data.templateFileName != "") ? data.templateFileName : aFormatoReporte;
                        break;

                    case DeliveryType.NOMINAS:
                        lfolder = appName.ToString() + @"\";
                        aFormatoReporte = (data.templateFileName != "") ? data.templateFileName : "Plantilla_Nomina_CFDI.rdl";
                        break;

                    case DeliveryType.SACI:
                        break;

                    case DeliveryType.REPORTING:
                        break;

                    case DeliveryType.DIGITALSTORAGE:
                        break;

                }


                switch (tipoDoc)
                {
                    case TipoDocumentoFDD.Comprobante:
                    case TipoDocumentoFDD.Retencion:
                    case TipoDocumentoFDD.ContElectronica:
                        // Types not listed leave sqlExe empty. For OtrosDocumentos with serie "A"
                        // and folio "15" the string ends in ",Serie del documento=A,Folio del
                        // documento=15".
                        sqlExe = "GUIDDOCUMENTO=" + _guidDocument.ToString();
                        break;

                    case TipoDocumentoFDD.OtrosDocumentos:
                        sqlExe = "Documento Modelo=" + data.tipoDocumento.ToString() + ",Serie del documento=" + data.serie + ",Folio del documento=" + data.folio;
                        break;

                }
                IReportingServices prueba = new ReportingServices();
                // Null dbName or dbInfo become empty fields, so an accounting call with neither
                // yields "CONTABILIDAD■<company guid>■■".
                var _ToPassparam = string.Format("{0}■{1}■{2}■{3}", appName.ToString(), _guidCompany, data.dbName == null ? "" : data.dbName, data.dbInfo == null ? "" : data.dbInfo);
                // Folder plus template is passed twice as the report path, and the preview, copy
                // and cancelled flags go as "1" or "0" strings. The PDF is written to fullFileName
                // and read back on the next line.
                prueba.GetDocumentPDF(false, sqlExe, lfolder + aFormatoReporte, "1", data.isPreview ? "1" : "0", data.isCopy ? "1" : "0", data.isCanceled ? "1" : "0", "0", "0", lfolder + aFormatoReporte, fullFileName, _ToPassparam);
                result = File.ReadAllBytes(fullFileName);
            }
            catch (Exception exception)
            {
                LoggerMessage<PDFRepository>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
            }
            LoggerMessage<PDFRepository>.loggerStop(MethodBase.GetCurrentMethod().Name, "Termina el proceso para recuperar el PDF de un documento", this);
            return result;
        }

        /// <summary>
        /// When the document row exists, its Type_Otro picks a template from TemplateManager if one
        /// is mapped, and the folder becomes "Contabilidad\". With no row, both ref values keep
        /// what the caller set.
        /// </summary>
        private bool searchAccountingDocument(ref string aFormatoReporte, ref string lfolder)
        {
            DataTable dt = searchDocumentADD();
            if (dt.Rows.Count > 0)
            {
                var templateType = FieldOrDefault<string>(dt.Rows[0], "Type_Otro") != null ? dt.Rows[0]["Type_Otro"].ToString() : string.Empty;
                var template = TemplateManager.Instance.getTemplate(templateType);
                if (!string.IsNullOrEmpty(template))
                {
                    aFormatoReporte = template;
                }
                lfolder = @"Contabilidad\";
            }
            return dt.Rows.Count > 0;
        }

        private bool searchBankORCommercialDocument(ref string aFormatoReporte, ref string lfolder)
        {            
            DataTable dt = searchDocumentADD();
            if (dt.Rows.Count > 0)
            {     
                // A null Type_Otro becomes an empty key. That finds no template, so the default
                // file stays, and the folder becomes "Comercial\".
                var templateType = FieldOrDefault<string>(dt.Rows[0], "Type_Otro") != null ? dt.Rows[0]["Type_Otro"].ToString() : string.Empty;
                var template = TemplateManager.Instance.getTemplate(templateType);
                if (!string.IsNullOrEmpty(template))
                {
                    aFormatoReporte = template;
                }
                // Only an exact "Retenciones" goes to "Bancos\"; a Type_Otro of "Pago" uses
                // "Plantilla_Generica_Pagos.rdl" in "Comercial\".
                lfolder = templateType.Equals("Retenciones") ? @"Bancos\" : @"Comercial\";                
            }
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Returns an empty table for a document id that is not a GUID, so callers keep their
        /// defaults. Otherwise it asks for GuidDocument and Type_Otro with a condition on
        /// GuidDocument.
        /// </summary>
        private DataTable searchDocumentADD()
        {
            Guid parsedGuid;
            // Only a value that parses as a GUID is spliced into the query text below.
            if (!Guid.TryParse(_guidDocument, out parsedGuid))
            {
                return new DataTable();
            }

            var sql = @"{'ATTR':['GuidDocument','Type_Otro'],
                                'COND':[{'C':'GuidDocument','V':['" + _guidDocument + @"'],'O':0}]}";

            return _dataContext.GetDataQuery(sql,"");
        }

        /// <summary>
        /// A failed delete is logged and not rethrown, so rendering still goes ahead.
        /// </summary>
        private void deleteFile(string fullFileName)
        {           
            try
            {                
                if (File.Exists(fullFileName))
                {
                    File.Delete(fullFileName);
                }
            }
            catch (Exception exception)
            {
                LoggerMessage<PDFRepository>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
            }
        }

        private T toEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        private T FieldOrDefault<T>(DataRow row, string columnName)
        {
            // A DBNull field gives default(T), which is null for string, instead of the cast
            // exception Field<T> could raise.
            return row.IsNull(columnName) ? default(T) : row.Field<T>(columnName);
        }
    }
}

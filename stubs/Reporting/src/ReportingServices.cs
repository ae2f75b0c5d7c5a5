// Stand-in for the maker's Reporting library (RDL report renderer, not served). The renderer is
// not rebuilt: GetDocumentPDF writes a one-page PDF at outputFile naming the report and the filter it was asked for.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Reporting
{
    public interface IReportingServices
    {
        bool GetDocumentPDF(bool isSql, string filter, string report, string copies, string isPreview, string isCopy, string isCanceled,
            string arg7, string arg8, string reportFile, string outputFile, string parameters);
    }

    public class ReportingServices : IReportingServices
    {
        public bool GetDocumentPDF(bool isSql, string filter, string report, string copies, string isPreview, string isCopy, string isCanceled,
            string arg7, string arg8, string reportFile, string outputFile, string parameters)
        {
            string text = "BT /F1 12 Tf 50 780 Td (Reporte: " + escape(report) + ") Tj 0 -20 Td (Filtro: " + escape(filter) + ") Tj ET";
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + Encoding.ASCII.GetByteCount(text) + " >>\nstream\n" + text + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(outputFile, Encoding.ASCII.GetBytes(pdf.ToString()));
            return true;
        }

        private static string escape(string value)
        {
            var ascii = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                ascii.Append(c < 32 || c > 126 ? '?' : c);
            }
            return ascii.ToString().Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

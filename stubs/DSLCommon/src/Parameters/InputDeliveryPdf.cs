// Stand-in for DSLCommon.Parameters.InputDeliveryPdf (maker's library, not served): the JSON body of BuildPDF.
namespace DSLCommon.Parameters
{
    public class InputDeliveryPdf
    {
        public string tipoDocumentFDD { get; set; }
        public string guidDocument { get; set; }
        public string outputFileName { get; set; }
        public string templateFileName { get; set; }
        public string folio { get; set; }
        public string serie { get; set; }
        public string dbName { get; set; }
        public string dbInfo { get; set; }
        public ModelDocument tipoDocumento { get; set; }
        public bool isPreview { get; set; }
        public bool isCopy { get; set; }
        public bool isCanceled { get; set; }
    }
}

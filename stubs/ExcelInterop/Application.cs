// Stands in for Excel's Application object (Microsoft.Office.Interop.Excel.Application, ProgID "Excel.Application").
// Only the members that privaLia's Export/ExcelExport.cs calls: it opens a comma-separated file as a workbook whose
// one sheet becomes the active sheet. Nothing is shown on screen; Visible is only kept.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public bool Visible { get; set; }

        public Workbooks Workbooks { get; }

        public object ActiveSheet { get; internal set; }
    }
}

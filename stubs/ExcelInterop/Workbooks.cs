// Stands in for Excel's Workbooks collection (Microsoft.Office.Interop.Excel.Workbooks).
// Open reads a comma-separated text file (quoted fields as Excel reads them) into a worksheet and makes it the
// application's active sheet.
using Microsoft.VisualBasic.FileIO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Returns void here; Excel's Open returns the opened Workbook.
        /// </summary>
        public void Open(string Filename)
        {
            var sheet = new Worksheet();
            using (var parser = new TextFieldParser(Filename, Encoding.UTF8) { Delimiters = new[] { "," }, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false })
            {
                while (!parser.EndOfData)
                {
                    sheet.AddRow(parser.ReadFields());
                }
            }
            application.ActiveSheet = sheet;
        }
    }
}

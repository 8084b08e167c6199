// Stands in for Excel's Workbooks collection (Microsoft.Office.Interop.Excel.Workbooks).
// Open reads a comma-separated text file into a worksheet and makes it the application's active sheet.
using System.IO;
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

        public void Open(string Filename)
        {
            var sheet = new Worksheet();
            foreach (string line in File.ReadAllLines(Filename, Encoding.UTF8))
            {
                sheet.AddRow(line.Split(','));
            }
            application.ActiveSheet = sheet;
        }
    }
}

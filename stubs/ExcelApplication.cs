// Stand-in for Microsoft Excel's application object, which cannot run here. It does no workbook
// work (ExcelAgent does that with NPOI): it keeps whether Excel is visible and records the
// workbooks it was asked to show and the sheets it was asked to print.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }
        public List<string> OpenedWorkbooks = new List<string>();
        public List<string> PrintedSheets = new List<string>();

        public void Open(string fileName)
        {
            OpenedWorkbooks.Add(fileName);
        }

        public void PrintOut(string fileName, string sheetName)
        {
            PrintedSheets.Add(fileName + "|" + sheetName);
        }
    }
}

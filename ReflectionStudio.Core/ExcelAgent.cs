using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelX.ExcelLib
{
    /// <summary>
    /// Fills report workbooks (.xls) made from a template. Rows and columns count from 1. Excel's
    /// application, _app, is only asked to print or show what has been saved.
    /// </summary>
    public class ExcelAgent
    {
        public Excel.Application _app = new Excel.Application();
        public string Company;
        public string strExcelFile;
        /// <summary>The workbook that CreateNewSheet opened or started, where Save writes.</summary>
        public string FileName;
        public ISheet Sheet;
        private string templateFile;
        private IWorkbook workbook;

        public void Open(string path)
        {
            templateFile = path;
            workbook = Read(path);
        }

        /// <summary>
        /// Opens the workbook at path under the Company's report folder, or starts it from the
        /// template, and adds sheetName as a copy of the sheet menuName.
        /// </summary>
        public void CreateNewSheet(string path, string menuName, string sheetName, string reserved1, string reserved2)
        {
            string reportRoot = templateFile.Substring(0, templateFile.Length - strExcelFile.Length);
            FileName = reportRoot + Company + "\\" + path;
            if (File.Exists(FileName))
            {
                workbook = Read(FileName);
            }
            Sheet = workbook.CloneSheet(workbook.GetSheetIndex(menuName));
            workbook.SetSheetName(workbook.GetSheetIndex(Sheet), sheetName);
        }

        public void SetCellValue(int row, int col, string value, bool asNumber)
        {
            IRow sheetRow = Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1);
            ICell cell = sheetRow.GetCell(col - 1) ?? sheetRow.CreateCell(col - 1);
            if (asNumber)
            {
                cell.SetCellValue(double.Parse(value));
            }
            else
            {
                cell.SetCellValue(value);
            }
        }

        /// <summary>
        /// The texts of the range's cells run together; missing rows and cells give "".
        /// </summary>
        public string GetRangeValue(int row1, int row2, int col1, int col2)
        {
            string text = "";
            for (int row = row1; row <= row2; row++)
            {
                for (int col = col1; col <= col2; col++)
                {
                    text += Sheet.GetRow(row - 1)?.GetCell(col - 1)?.ToString() ?? "";
                }
            }
            return text;
        }

        public void HideRows(int row1, int col1, int row2, int col2)
        {
            for (int row = row1; row <= row2; row++)
            {
                Sheet.GetRow(row - 1).ZeroHeight = true;
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (FileStream stream = File.Create(FileName))
            {
                workbook.Write(stream);
            }
        }

        public void Close()
        {
            workbook.Close();
        }

        private static IWorkbook Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new HSSFWorkbook(stream);
            }
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Data;
using ExcelX.ExcelLib;

namespace ReflectionStudio.Core.Report.ExcelReport
{
    /// <summary>
    /// Base of the Excel reports: a report fills exAgent's new sheet from dsSource, then
    /// WriteExcelReport ends it as PrintType asks.
    /// </summary>
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelAgent exAgent;
        public DataSet dsSource;
        public string PrintType;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        /// <summary>
        /// JustExcel saves and closes the workbook, DirectPrint also prints the new sheet, and
        /// OpenExcel saves and shows the workbook in Excel.
        /// </summary>
        public void WriteExcelReport(string fileType)
        {
            exAgent.Save();
            if (PrintType == "OpenExcel")
            {
                exAgent._app.Open(exAgent.FileName);
                exAgent._app.Visible = true;
                return;
            }
            if (PrintType == "DirectPrint")
            {
                exAgent._app.PrintOut(exAgent.FileName, exAgent.Sheet.SheetName);
            }
            exAgent.Close();
        }
    }
}

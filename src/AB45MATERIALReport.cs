/*
 * Writes the queried rows into a new sheet of an Excel template. The constructor fixes the output
 * column order and reads the company and template name from the parameters. WriteExcelReport opens
 * the template, creates a sheet named by date and time, and fills rows from the YABPOS table
 * starting at sheet row 3. It then hides rows and leaves the output step to the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Mail;
using ExcelX.ExcelLib;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Report.ExcelReport;

namespace WPFExcelReport
{
    public class AB45MATERIALReport : BaseReport
    {
        public AB45MATERIALReport()
        {
            
        }
        private byte[] b;
        string strCompany = "";
        string strExcelFile = "";
        /// <summary>
        /// The order of names added here sets the sheet column order: the first name goes to column
        /// yStart, the next to yStart+1, and so on. Missing "Company" or "ExcelFile" keys throw.
        /// </summary>
        public AB45MATERIALReport(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            columns.Add("SFACTORY");
            columns.Add("ORDERNO");
            columns.Add("ARTICLE");
            columns.Add("BSFBEZ");
            columns.Add("BQTY");
            columns.Add("ORDERMTR");
            columns.Add("WFACTORY");
            columns.Add("ABPENDDAT");
            columns.Add("ABPERLDAT");
            columns.Add("DIFF");
            columns.Add("ACTMTR");
            columns.Add("BATCHNO");
            columns.Add("ABKKDAUFTNR");
            columns.Add("GAART");
            columns.Add("GAVAR");
            columns.Add("DES");
            columns.Add("COLORDES");
            columns.Add("GQTY");
            columns.Add("ALLOKG");
            columns.Add("SOLLKG");
            columns.Add("ACTKG");
            columns.Add("SUPPLIER");
          
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
        }

        /// <summary>
        /// i is the sheet row and j the sheet column, and j resets for each source row. With xStart
        /// 3 and yStart 1, the first row fills row 3, columns 1 to 22. Every value is written as
        /// text, so DBNull becomes empty. A listed column missing from YABPOS throws, and the
        /// exception is caught and logged, leaving a partial sheet with HideNullRows skipped.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource,int xStart=2,int yStart=1)
        {
            try
            {
                int i = xStart;
                int j = yStart;
                DataTable tableSource = setSource.Tables["YABPOS"];      
                foreach (DataRow drData in tableSource.Rows)
                {
                    j = yStart;  
                    foreach (string column in columns)
                    {
                        exAgent.SetCellValue(i, j, drData[column].ToString(), false);
                        j++;
                    }
                    i++;
                }
                this.HideNullRows();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Scans the fixed rows 3 to 5000 over columns 6 to 7, which by the constructor's order
        /// hold ORDERMTR and WFACTORY. A row is hidden when the trimmed text read from that range
        /// is exactly "0".
        /// </summary>
        private void HideNullRows()
        {
            try
            {
                int firstRow = 3;
                int lastRow = 5000;
                int firstColumn = 6;
                int lastColumn = 7;
                for (int sheetRow = firstRow; sheetRow <= lastRow; sheetRow++)
                {
                    string rangeText = this.exAgent.GetRangeValue(sheetRow, sheetRow, firstColumn, lastColumn).Trim();
                    if (rangeText == "0")
                    {
                        this.exAgent.HideRows(sheetRow, firstColumn, sheetRow, lastColumn);
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }
        }
        public void WriteExcelReport(string fileType)
        {
            string Path = "";
            string sheetNameOrigin = "";

            string MenuName = "AB45MATERIAL";
            // The template path is overwritten with a fixed value, so the "ExcelFile" parameter
            // read in the constructor is replaced here and the file is always opened under
            // C:\intex.w\Report.
            strExcelFile = "ZENVAREL\\ZENVARELPlanningReport.xls";
            string strExcelFiles = "C:\\intex.w\\Report\\" + strExcelFile;
            exAgent.Open(strExcelFiles);
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;
            // The target path ends in year, two-digit month and two-digit day. The sheet name is
            // unpadded hour and minute, e.g. 9-5 at 09:05.
            string dateTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");
            Path = "Planning\\浆纱\\跟踪表" + dateTime + ".xls";
            sheetNameOrigin = System.DateTime.Now.Hour.ToString()+"-"+System.DateTime.Now.Minute.ToString();
            exAgent.CreateNewSheet(Path, MenuName, sheetNameOrigin, "", "");       
            this.FillInExcelData(columns, dsSource, 3, 1);

            // The base class produces the output according to the PrintType set by the caller.
            base.WriteExcelReport(fileType);
        }


    }
}

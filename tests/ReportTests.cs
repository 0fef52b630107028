/*
 * Generates the AB45MATERIAL Excel report from the seeded query for each print type, then checks
 * the saved workbook and what Excel's application was asked to do. GenerateReport follows the
 * screen's steps: the query rows are merged into an INTEXDataSet, a data object supplies the
 * ExcelAgent that the report borrows, and WriteExcelReport finishes. SavedSheet reads the file
 * back from disk, so the assertions see what Save wrote rather than the sheet in memory. One more
 * test checks that discarding a data object leaves the shared OracleConnection untouched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ExcelX.ExcelLib;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ReflectionStudio.Core.Database;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class ReportTests
    {
        public ReportTests()
        {
            Erp.Seed();
        }

        /// <summary>
        /// GenerateReport's steps on the query's rows; each print type writes under a report
        /// folder of its own, emptied first.
        /// </summary>
        private static AB45MATERIALReport GenerateReport(string printType)
        {
            Dictionary<string, object> dicParamater = Program.Parameters();
            // Company becomes part of ExcelAgent.FileName's folder, so each print type writes to a
            // folder of its own.
            dicParamater["Company"] = printType;
            if (Directory.Exists("C:/intex.w/Report/" + printType))
            {
                Directory.Delete("C:/intex.w/Report/" + printType, true);
            }
            INTEXDataSet setUI = new INTEXDataSet();
            setUI.Merge(Erp.Query("AB"));

            AB45MATERIALData m_DataX = new AB45MATERIALData(dicParamater);
            // Set to false here so that the tests can tell whether WriteExcelReport turned it on;
            // only OpenExcel does.
            m_DataX.exAgent._app.Visible = false;
            AB45MATERIALReport m_rpt = new AB45MATERIALReport(dicParamater);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = printType;
            // The report borrows the data object's agent, so the _app and FileName checked later
            // belong to that agent.
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.WriteExcelReport("EXCEL");
            return m_rpt;
        }

        private static ISheet SavedSheet(ExcelAgent agent)
        {
            using (FileStream stream = File.OpenRead(agent.FileName))
            {
                // Looks the sheet up by name in a fresh read of the saved file, so a sheet that
                // Save didn't write is caught.
                return new HSSFWorkbook(stream).GetSheet(agent.Sheet.SheetName);
            }
        }

        [Fact]
        public void Report_writes_the_rows_from_row_3_and_hides_those_without_metres()
        {
            AB45MATERIALReport report = GenerateReport("JustExcel");

            ISheet sheet = SavedSheet(report.exAgent);
            DataTable table = report.dsSource.Tables["YABPOS"];
            Assert.Equal(2, table.Rows.Count);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Index 2 is Excel row 3: ExcelAgent counts rows from 1 and NPOI counts them from
                // 0.
                IRow row = sheet.GetRow(2 + i);
                // Each cell holds the text of the column named at the same position in
                // report.columns.
                Assert.Equal(report.columns.Cast<string>().Select(c => table.Rows[i][c].ToString()), row.Cells.Select(c => c.StringCellValue));
                // Only AB-124-1, whose ORDERMTR is 0, is hidden.
                Assert.Equal(table.Rows[i]["ORDERNO"].ToString() == "AB-124-1", row.ZeroHeight);
            }
            Assert.False(report.exAgent._app.Visible);
        }

        /// <summary>
        /// NoInlining keeps the data object local to this frame, so it is unreachable once the call
        /// returns and GC.Collect can finalize it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DropDataObject(Dictionary<string, object> dicParamater)
        {
            AB45MATERIALData m_DataX = new AB45MATERIALData(dicParamater);
            m_DataX.OracleDB = (OracleConnection)dicParamater["OracleDB"];
        }

        /// <summary>
        /// Each report replaces the screen's m_DataX, while the screen keeps using OracleDB.
        /// Closing it raises StateChange here, even when it was never opened.
        /// </summary>
        [Fact]
        public void Report_leaves_the_shared_connection_open_when_its_data_object_is_collected()
        {
            Dictionary<string, object> dicParamater = Program.Parameters();
            bool closed = false;
            ((OracleConnection)dicParamater["OracleDB"]).StateChange += (sender, e) => closed = true;

            DropDataObject(dicParamater);
            // Collecting and then waiting makes sure any finalizer of the dropped data object has
            // run before the assertion.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.False(closed);
        }

        [Fact]
        public void Print_sends_the_new_sheet_to_the_printer()
        {
            ExcelAgent agent = GenerateReport("DirectPrint").exAgent;

            // Exactly one sheet is printed, the one CreateNewSheet added, and Excel stays hidden.
            Assert.Equal(new[] { agent.FileName + "|" + agent.Sheet.SheetName }, agent._app.PrintedSheets);
            Assert.False(agent._app.Visible);
        }

        [Fact]
        public void Preview_shows_the_saved_workbook_in_Excel()
        {
            ExcelAgent agent = GenerateReport("OpenExcel").exAgent;

            Assert.True(agent._app.Visible);
            // The saved file is opened exactly once, and SavedSheet shows that the new sheet was
            // written before Excel was shown.
            Assert.Equal(new[] { agent.FileName }, agent._app.OpenedWorkbooks);
            Assert.NotNull(SavedSheet(agent));
        }
    }
}

using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WPFExcelReport.Tests
{
    /// <summary>
    /// Loads seed.sql into the stand-in ERP database and queries it as the screen does.
    /// </summary>
    public static class Erp
    {
        public static void Seed()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.AppSettings["ReportService"]))
            using (NpgsqlCommand command = new NpgsqlCommand(File.ReadAllText("seed.sql"), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The parameter row as btnQuery_Click fills it with the "已完成" box checked, the order
        /// field holding krs and the start dates limited to January 2024.
        /// </summary>
        public static DataSet Query(string krs)
        {
            Dictionary<string, object> dicParamater = Program.Parameters();
            AB45MATERIALData data = new AB45MATERIALData((OracleConnection)dicParamater["OracleDB"], (IntexReptServBLClient)dicParamater["proxy"]);
            DataTable tableUI = new DataTable("UIData");
            foreach (string column in new[] { "ABPERLKZ", "ABPAUFKRS", "ABPAUFLFD", "ABPAUFPOS", "ARTICLE", "STARTDATE", "ENDDATE", "SDAT", "EDAT" })
            {
                tableUI.Columns.Add(column, typeof(string));
            }
            DataRow dwUIABPOS = tableUI.NewRow();
            dwUIABPOS.ItemArray = new object[] { " ", krs, "", "", "", "20240101", "20240131", "20000101", "29990101" };
            return data.LoadABPOS(dwUIABPOS);
        }
    }
}

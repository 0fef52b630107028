/*
 * Builds the shared parameter dictionary from App.config and runs the AB45MATERIAL screen in a WPF
 * window. Parameters makes a new connection and report service client on every call, so each
 * caller gets objects of its own. Main hands one dictionary to SetUp and shows the screen as the
 * window's content, titled by its Name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    public static class Program
    {
        /// <summary>
        /// The parameter dictionary that SetUp and AB45MATERIALReport read, from App.config.
        /// </summary>
        public static Dictionary<string, object> Parameters()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleDB"].ConnectionString);
            dicParamater["proxy"] = new IntexReptServBLClient(ConfigurationManager.AppSettings["ReportService"]);
            dicParamater["Company"] = ConfigurationManager.AppSettings["Company"];
            dicParamater["ExcelFile"] = ConfigurationManager.AppSettings["ExcelFile"];
            return dicParamater;
        }

        /// <summary>
        /// WPF needs its UI thread to run in a single-threaded apartment, so Main must keep this
        /// attribute.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            AB45MATERIAL screen = new AB45MATERIAL();
            screen.SetUp(Parameters());
            new Application().Run(new Window { Title = screen.Name, Content = screen });
        }
    }
}

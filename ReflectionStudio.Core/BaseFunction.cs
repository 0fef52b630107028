using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using ExcelX.ExcelLib;

namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// Base of the report data classes: queries go through the report service proxy.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        private string userName;

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> dicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        public BaseFunction(OracleConnection oracleDB, IntexReptServBLClient proxy, string userName)
        {
            OracleDB = oracleDB;
            this.proxy = proxy;
            this.userName = userName;
        }

        /// <summary>
        /// Hands the command's SQL and its parameters, by name, to the report service and returns
        /// the DataSet it answers.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand cmd)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (OracleParameter parameter in cmd.Parameters)
            {
                parameters[parameter.ParameterName] = parameter.Value;
            }
            return proxy.ExecuteQuery(userName, cmd.CommandText, parameters);
        }

        public string Right(string text, int length)
        {
            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        /// <summary>
        /// The sender DatePicker's date as yyyyMMdd, the form the queries compare; empty when the
        /// picker is cleared.
        /// </summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }
    }
}

/*
 * Builds a material report for production order positions in an Oracle database, queried through
 * the base class's Connect2Proxy. LoadABPOS runs one filtered query that returns one row per
 * joined order position and yarn allocation. For each row it re-decodes the text columns, builds
 * an order number, and calls four helper queries. Each helper writes its own columns straight into
 * the row it is given: supplier and weights, batch summary, weaving factory and article list.
 * Because the rows belong to the result table, those edits show up in the DataSet that LoadABPOS
 * finally returns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using Excel = Microsoft.Office.Interop.Excel;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Database;

namespace WPFExcelReport
{
    /// <summary>
    /// The query methods depend on OracleDB and Connect2Proxy from BaseFunction, so only the
    /// constructors that pass a connection and a proxy give an instance that can run them.
    /// </summary>
    public class AB45MATERIALData : BaseFunction
    {
        public int ThreadCount;
        private string ABPOS="";

        /// <summary>
        /// Only the constructor that takes an INTEXDataSet sets this field; the other constructors
        /// leave it null.
        /// </summary>
        public INTEXDataSet setUI;

        public AB45MATERIALData()
        {
        }

        /// <summary>
        /// Public构造函数
        /// </summary>
        /// <param name="DicGlobalPara">数据库连接</param>
        public AB45MATERIALData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {

        }

        /// <summary>
        /// Public构造函数
        /// </summary>
        /// <param name="_OracleDB">数据库连接</param>
        /// <param name="_proxy">代理</param>
        public AB45MATERIALData(OracleConnection _OracleDB, IntexReptServBLClient _proxy)
            : base(_OracleDB, _proxy, "        ")//解决方案1.0.0.4 调用代理需要用户名
        {

        }

        /// <summary>
        /// Passes the same fixed user-name argument to the base as the two-argument overload, then
        /// keeps the given dataset.
        /// </summary>
        public AB45MATERIALData(OracleConnection _OracleDB, IntexReptServBLClient _proxy, INTEXDataSet _setUI)
            : base(_OracleDB, _proxy, "        ")//解决方案1.0.0.4 调用代理需要用户名
        {
            setUI = _setUI;
        }

        #region 设置值

        /// <summary>
        /// Expects a filter row with columns ABPAUFKRS, ABPAUFLFD, ABPAUFPOS, ARTICLE, ABPERLKZ,
        /// STARTDATE, ENDDATE, SDAT and EDAT. Any missing column throws inside the try, and the
        /// method then returns an empty DataSet.
        /// </summary>
        public DataSet LoadABPOS(DataRow dwABPOS)
        {
            DataSet secondDs = new DataSet();
            DataSet ds = new DataSet();
            DataTable table = null;
            try
            {
                string strABPAUFKRS = dwABPOS["ABPAUFKRS"].ToString();
                string strABPAUFLFD = dwABPOS["ABPAUFLFD"].ToString();
                string strABPAUFPOS = dwABPOS["ABPAUFPOS"].ToString();
                string strABPART = dwABPOS["ARTICLE"].ToString();

                OracleCommand cmd = this.OracleDB.CreateCommand();
                // Order key and article filters are substring matches (LIKE with % on both sides).
                // Both date ranges are inclusive. Quantities stored in hundredths are scaled by
                // 0.01. DIFF is the day count between ABPERLDAT and ABPENDDAT when both are
                // positive, ABPERLDAT itself when only ABPERLDAT is positive, and otherwise the
                // negated ABPENDDAT. The empty and zero placeholder columns are filled in later by
                // this method and its helpers.
                cmd.CommandText = @"SELECT TRIM(C.LSNAME1) AS SFACTORY,A.ABPSTARTDAT,  A.ABPAUFKRS,A.ABPAUFLFD,A.ABPAUFPOS,'' AS ORDERNO,trim(K.ABKKDAUFTNR) as ABKKDAUFTNR,  TRIM(A.ABPART)||'-'||TRIM(A.ABPFARBE)||'-'||TRIM(A.ABPVAR) AS ARTICLE,  E.BSFBEZ,A.ABPSOLLMENGE1*0.01 AS ORDERMTR,'' AS WFACTORY,A.ABPERLDAT,A.ABPSOLLMENGE8*0.01 AS BQTY,  A.ABPEALFM*0.01 AS ACTMTR,'' AS BATCHNO,D.GAART,D.GAVAR,TRIM(F.GSGARNBEZ) AS DES,  D.GAFARBE,TRIM(G.GSCBEZ) AS COLORDES,D.GASPUL AS GQTY,D.GAKG5*0.01 AS ALLOKG,  0 AS SOLLKG,0 AS ACTKG,'' AS SUPPLIER,A.ABPENDDAT,  (CASE WHEN A.ABPERLDAT >0 THEN   (CASE WHEN A.ABPENDDAT >0 THEN TO_DATE(A.ABPERLDAT,'YYYYMMDD')-TO_DATE(A.ABPENDDAT,'YYYYMMDD')   ELSE A.ABPERLDAT END) ELSE -A.ABPENDDAT END ) AS DIFF  FROM ABPOS A,ABFOLGE B,LIEFDAT C,GAAUF D,BSFARB E,GSDAT F,GSCOLOR G,ABKOPF K  WHERE A.ABPMANDANT = B.ABFMANDANT AND A.ABPAUFKRS = B.ABFAUFKRS  AND A.ABPAUFLFD = B.ABFAUFLFD AND A.ABPAUFPOS = B.ABFAUFPOS  AND A.ABPMANDANT = K.ABKMANDANT AND A.ABPAUFKRS = K.ABKAUFKRS AND A.ABPAUFLFD = K.ABKAUFLFD  AND B.ABFMANDANT = C.LSMANDANT AND B.ABFLIEFNR = C.LSLIEFNR  AND A.ABPMANDANT = D.GAMANDANT AND A.ABPAUFKRS = D.GAAUFKRS  AND A.ABPAUFLFD = D.GAAUFLFD AND A.ABPAUFPOS = D.GAAUFPOS  AND A.ABPMANDANT = E.BSFMANDANT AND A.ABPART = E.BSFKART  AND TRIM(A.ABPVAR) = E.BSFKVAR AND A.ABPFARBE = E.BSFKFARBE  AND D.GAMANDANT = F.GSMANDANT(+) AND D.GAART = F.GSART(+)  AND D.GAVAR = F.GSVAR(+) AND D.GAMANDANT = G.GSCMANDANT(+)  AND D.GAART = G.GSCART(+) AND D.GAVAR = G.GSCVAR(+)  AND D.GAFARBE = G.GSCFARBE(+) AND TRIM(B.ABFAGANG) = 'SZ' AND D.GASA = '723'  AND A.ABPAUFKRS LIKE '%' || :ABPAUFKRS || '%' AND A.ABPAUFLFD LIKE '%' || :ABPAUFLFD || '%' AND A.ABPAUFPOS LIKE '%' || :ABPAUFPOS || '%' AND A.ABPART LIKE '%' || :ABPART || '%'  AND (A.ABPERLKZ = :ABPERLKZ  OR :ABPERLKZ = 'J')  AND A.ABPSTARTDAT >= :ABPSTARTDAT AND A.ABPSTARTDAT <= :ABPENDDAT  AND A.ABPERLDAT >= :SDAT AND A.ABPERLDAT <= :EDAT ";
                cmd.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = strABPAUFKRS;
                cmd.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = strABPAUFLFD;
                cmd.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = strABPAUFPOS;
                cmd.Parameters.Add("ABPART", OracleType.NVarChar).Value = strABPART;
                // The SQL accepts a row either when its flag equals this value or when this value
                // is 'J', so 'J' turns the flag filter off.
                cmd.Parameters.Add("ABPERLKZ", OracleType.NVarChar).Value = dwABPOS["ABPERLKZ"].ToString();
                cmd.Parameters.Add("ABPSTARTDAT", OracleType.NVarChar).Value = dwABPOS["STARTDATE"].ToString();
                cmd.Parameters.Add("ABPENDDAT", OracleType.NVarChar).Value = dwABPOS["ENDDATE"].ToString();
                cmd.Parameters.Add("SDAT", OracleType.NVarChar).Value = dwABPOS["SDAT"].ToString();
                cmd.Parameters.Add("EDAT", OracleType.NVarChar).Value = dwABPOS["EDAT"].ToString();

                // The first returned table is renamed YABPOS. If no table comes back, nothing is
                // merged and the result stays empty.
                ds = Connect2Proxy(cmd);
                if (ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    table.TableName = "YABPOS";

                    string STRING = "";
                    foreach (DataRow dr in table.Rows)
                    {
                        STRING = "SFACTORY";
                        // Turns the trimmed text into bytes, one per character under ISO-8859-1,
                        // and decodes those bytes again as GB2312. The same step is repeated below
                        // for BSFBEZ, DES and COLORDES.
                        byte[] array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        string text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;

                        STRING = "BSFBEZ";
                        array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;

                        STRING = "DES";
                        array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;

                        STRING = "COLORDES";
                        array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;


                        // Numeric parsing drops leading zeros, so "A1", "000123" and "005" become
                        // "A1-123-5". A value that is not numeric throws, which stops the loop and
                        // skips the Merge below.
                        dr["ORDERNO"] = dr["ABPAUFKRS"].ToString().Trim() + "-" + Convert.ToInt32(dr["ABPAUFLFD"].ToString().Trim()) + "-" + Convert.ToInt16(dr["ABPAUFPOS"].ToString().Trim());

                        // GetGAAUF and GetGAAUF1 read GAART, GAVAR and GAFARBE from this row, so
                        // those columns must come from the main query. GetGFABRICEINFOByDI runs
                        // last and replaces ARTICLE with its own list. The DataSets these helpers
                        // return are not used here.
                        GetGAAUF(dr);
                        GetGAAUF1(dr);

                        GetBABST(dr);

                        //资料已存在DI程序里，毋须再重新计算！
                        GetGFABRICEINFOByDI(dr);
                    }
                    // Merging happens only after every row has been enriched. An exception
                    // part-way through therefore returns an empty DataSet, not a partial one.
                    secondDs.Merge(ds);
                }
            }
            catch (Exception e)
            {

                // Only the stack trace and exception are logged. Callers cannot tell a failed
                // query from an empty result.
                Tracer.Error(e.StackTrace, e);
            }
            return secondDs;
        }
        /// <summary>
        /// Finds the positions linked to this one through ABAUFM whose order type is DI or PR. It
        /// writes two newline-separated lists into the row: the distinct supplier names into
        /// WFACTORY, and the distinct ART-FARBE-VAR strings into ARTICLE.
        /// </summary>
        private DataSet GetGFABRICEINFOByDI(DataRow dwABPOS)
        {
            DataSet secondDs = new DataSet();
            DataSet ds = new DataSet();
            DataTable table = null;
            try
            {
                OracleCommand cmd = this.OracleDB.CreateCommand();
                // Parameters are matched exactly here, not with LIKE, so the row must hold the
                // stored key values.
                cmd.CommandText = @"SELECT DISTINCT LSNAME1 AS GPRODUCER,ABPART,ABPVAR,ABPFARBE  FROM ABAUFM M,ABPOS P,LIEFDAT L,ABFOLGE F  WHERE M.ABAMANDANT = P.ABPMANDANT AND M.ABAVKAUFKRS = P.ABPAUFKRS  AND M.ABAVKAUFLFD = P.ABPAUFLFD AND M.ABAVKAUFPOS = P.ABPAUFPOS  AND P.ABPMANDANT = F.ABFMANDANT AND P.ABPAUFKRS = F.ABFAUFKRS AND P.ABPAUFLFD = F.ABFAUFLFD  AND P.ABPAUFPOS = F.ABFAUFPOS AND F.ABFMANDANT = L.LSMANDANT  AND F.ABFLIEFNR = L.LSLIEFNR AND P.ABPAUFART in ('DI','PR') AND M.ABAMANDANT = '00'  AND M.ABAAUFKRS=:ABPAUFKRS AND M.ABAAUFLFD=:ABPAUFLFD AND M.ABAAUFPOS=:ABPAUFPOS";
                cmd.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = dwABPOS["ABPAUFKRS"].ToString();
                cmd.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = dwABPOS["ABPAUFLFD"].ToString();
                cmd.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = dwABPOS["ABPAUFPOS"].ToString();
                ds = Connect2Proxy(cmd);
                if (ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    table.TableName = "ABFOLGE";

                    string STRING = "";
                    string GFABRIC1 = "";
                    string GFABRIC2 = "";

                    foreach (DataRow dr in table.Rows)
                    {      
                        STRING = "GPRODUCER";
                        byte[] array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        string text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;
                        STRING = text + ";";
                        // Putting ";" in front of both sides means only whole entries match, so
                        // "AB;" is not taken as already present because "B;" is in the list. A
                        // name that is empty after trimming gives just ";" and is skipped.
                        if (!((";" + GFABRIC1).Contains(";" + STRING)) && STRING!= ";")
                        {
                            GFABRIC1 = GFABRIC1 + STRING;
                        }

                        STRING = dr["ABPART"].ToString().Trim() + "-" + dr["ABPFARBE"].ToString().Trim() + "-" + dr["ABPVAR"].ToString().Trim() + ";";
                        if (!((";" + GFABRIC2).Contains(";" + STRING)) && STRING != ";")
                        {
                            GFABRIC2 = GFABRIC2 + STRING;
                        }
                    }
                    // This drops the trailing separator. "A;B;" becomes "A;B;***", then "A;B",
                    // then "A" and "B" on separate lines. With no entries, "***" becomes an empty
                    // string.
                    GFABRIC1 = GFABRIC1 + "***";
                    GFABRIC1 = GFABRIC1.Replace(";***", ""); GFABRIC1 = GFABRIC1.Replace("***", "");
                    GFABRIC1 = GFABRIC1.Replace(";", Environment.NewLine);

                    GFABRIC2 = GFABRIC2 + "***";
                    GFABRIC2 = GFABRIC2.Replace(";***", ""); GFABRIC2 = GFABRIC2.Replace("***", "");
                    GFABRIC2 = GFABRIC2.Replace(";", Environment.NewLine);

                    // These are written even when the query returns no rows, which blanks WFACTORY
                    // and clears the ARTICLE value that the main query built.
                    dwABPOS["WFACTORY"] = GFABRIC1;
                    dwABPOS["ARTICLE"] = GFABRIC2;

                    Tracer.Verbose(ABPOS + " 织造厂：", GFABRIC1);
                    secondDs.Merge(ds);
                }

            }
            catch (Exception e)
            {
                 
                Tracer.Error(e.StackTrace, e);
            }
            return secondDs;
        }
        /// <summary>
        /// CRT获取
        /// </summary>
        public DataSet GetBABST(DataRow dwABPOS)
        {
            DataSet secondDs = new DataSet();
            DataSet ds = new DataSet();
            DataTable table = null;
            try
            {
                OracleCommand cmd = this.OracleDB.CreateCommand();
                // Groups the BABST rows of this position by trimmed BMBEM. It sums BMISTLG scaled
                // by 0.1 and counts the rows whose BMISTLG is non-zero.
                cmd.CommandText = @" SELECT TRIM(A.BMBEM) AS BATCHNO,SUM(A.BMISTLG*0.1) AS ACTMTR,   SUM(CASE WHEN A.BMISTLG = 0 THEN 0 ELSE 1 END) AS ACTQTY FROM BABST A   WHERE A.BMAUFKRS = :ABPAUFKRS  AND A.BMAUFLFD = :ABPAUFLFD  AND A.BMAUFPOS = :ABPAUFPOS AND A.BMMANDANT = '00'  GROUP BY TRIM(A.BMBEM) ";
                cmd.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = dwABPOS["ABPAUFKRS"].ToString();
                cmd.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = dwABPOS["ABPAUFLFD"].ToString();
                cmd.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = dwABPOS["ABPAUFPOS"].ToString();
                ds = Connect2Proxy(cmd);
                if (ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    table.TableName = "BABST";
                    string STRING = "";
                    foreach (DataRow dr in table.Rows)
                    {
                        // A batch "B1" with 12.5 and 3 gives the entry "B1缸12.5米3个轴;". Entries are
                        // appended in the order the rows come back, since the SQL has no ORDER BY.
                        STRING = STRING + dr["BATCHNO"].ToString().Trim() + "缸" + Convert.ToDouble(dr["ACTMTR"].ToString()) + "米" + Convert.ToDouble(dr["ACTQTY"].ToString()) + "个轴;";
                    }
                    // Uses the same trailing-separator removal as the other helpers, so each batch
                    // ends up on its own line in BATCHNO.
                    STRING = STRING + "***";
                    STRING = STRING.Replace(";***", ""); STRING = STRING.Replace("***", "");
                    STRING = STRING.Replace(";", Environment.NewLine);
                    dwABPOS["BATCHNO"] = STRING;
                }
                // Unlike in the other helpers, this Merge is outside the table check. With no
                // tables it merges an empty DataSet.
                secondDs.Merge(ds);
            }
            catch (Exception e)
            {
                 
                Tracer.Error(e.StackTrace, e);
            }
            return secondDs;
        }
        /// <summary>
        /// CRT获取
        /// </summary>
        public DataSet GetGAAUF(DataRow dwABPOS)
        {
            DataSet secondDs = new DataSet();
            DataSet ds = new DataSet();
            DataTable table = null;
            try
            {
                OracleCommand cmd = this.OracleDB.CreateCommand();
                // Outer joins to GPDAT and LIEFDAT keep movements that have no supplier. Their
                // LSNAME1 is then blank and adds weight but no name. GABKG is scaled by 0.001.
                cmd.CommandText = @" SELECT GABKG*0.001 AS GABKG,C.LSNAME1 FROM GABEW A,GPDAT B,LIEFDAT C  WHERE A.GABMANDANT = B.GPMANDANT AND A.GABPARTIE = B.GPPARTIE  AND A.GABPARTIEKZ = B.GPPARTIEKZ AND B.GPMANDANT = C.LSMANDANT(+)  AND B.GPLIEFNR = C.LSLIEFNR(+) AND A.GABBS = '37'  AND A.GABAUFTYP = 'V' AND A.GABMANDANT = '00'  AND A.GABAUFKRS = :ABPAUFKRS AND A.GABAUFLFD = :ABPAUFLFD  AND A.GABAUFPOS = :ABPAUFPOS AND A.GABART = :ABPART  AND A.GABVAR = :ABPVAR AND A.GABFARBE = :ABPFARBE ";
                cmd.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = dwABPOS["ABPAUFKRS"].ToString();
                cmd.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = dwABPOS["ABPAUFLFD"].ToString();
                cmd.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = dwABPOS["ABPAUFPOS"].ToString();
                cmd.Parameters.Add("ABPART", OracleType.NVarChar).Value = dwABPOS["GAART"].ToString();
                cmd.Parameters.Add("ABPVAR", OracleType.NVarChar).Value = dwABPOS["GAVAR"].ToString();
                cmd.Parameters.Add("ABPFARBE", OracleType.NVarChar).Value = dwABPOS["GAFARBE"].ToString();
                ds = Connect2Proxy(cmd);
                if (ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    table.TableName = "GAAUF";

                    string STRING = "";
                    string STRING2 = "";
                    double KG = 0;
                    foreach (DataRow dr in table.Rows)
                    {
                        STRING = "LSNAME1";
                        byte[] array = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[STRING].ToString().Trim());
                        string text = System.Text.Encoding.GetEncoding("gb2312").GetString(array);
                        dr[STRING] = text;

                        // The weight is summed for every movement row, including rows whose
                        // supplier name was already listed.
                        KG = KG + Convert.ToDouble(dr["GABKG"].ToString());

                        // The split list always holds an empty entry, so a supplier without a
                        // name, from the outer join, is never listed.
                        if(!(STRING2.Split(';').Contains(text)))
                        {
                            STRING2 = STRING2 + text + ";";
                        }
                    }
                    STRING2 = STRING2 + "***";
                    STRING2 = STRING2.Replace(";***", ""); STRING2 = STRING2.Replace("***", "");
                    STRING2 = STRING2.Replace(";", Environment.NewLine);
                    dwABPOS["SUPPLIER"] = STRING2;
                    // Rounded to two decimals: stored values 1234 and 2000 give 1.234 + 2.0 =
                    // 3.234, so ACTKG is 3.23. With no rows, ACTKG becomes 0.
                    dwABPOS["ACTKG"] = Math.Round(KG,2);
                }

                secondDs.Merge(ds);
            }
            catch (Exception e)
            {

                Tracer.Error(e.StackTrace, e);
            }
            return secondDs;
        }
        public DataSet GetGAAUF1(DataRow dwABPOS)
        {
            DataSet secondDs = new DataSet();
            DataSet ds = new DataSet();
            DataTable table = null;
            try
            {
                OracleCommand cmd = this.OracleDB.CreateCommand();
                // Uses the same filter as GetGAAUF with an extra trimmed GABFC of 'BB07' and no
                // supplier join, so it sums the weight of only that subset of movements.
                cmd.CommandText = @" SELECT GABKG*0.001 AS GABKG FROM GABEW A  WHERE A.GABAUFTYP = 'V' AND A.GABMANDANT = '00' AND A.GABBS = '37' AND TRIM(A.GABFC)  = 'BB07'  AND A.GABAUFKRS = :ABPAUFKRS AND A.GABAUFLFD = :ABPAUFLFD  AND A.GABAUFPOS = :ABPAUFPOS AND A.GABART = :ABPART  AND A.GABVAR = :ABPVAR AND A.GABFARBE = :ABPFARBE ";
                cmd.Parameters.Add("ABPAUFKRS", OracleType.NVarChar).Value = dwABPOS["ABPAUFKRS"].ToString();
                cmd.Parameters.Add("ABPAUFLFD", OracleType.NVarChar).Value = dwABPOS["ABPAUFLFD"].ToString();
                cmd.Parameters.Add("ABPAUFPOS", OracleType.NVarChar).Value = dwABPOS["ABPAUFPOS"].ToString();
                cmd.Parameters.Add("ABPART", OracleType.NVarChar).Value = dwABPOS["GAART"].ToString();
                cmd.Parameters.Add("ABPVAR", OracleType.NVarChar).Value = dwABPOS["GAVAR"].ToString();
                cmd.Parameters.Add("ABPFARBE", OracleType.NVarChar).Value = dwABPOS["GAFARBE"].ToString();
                ds = Connect2Proxy(cmd);
                if (ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    table.TableName = "GAAUF";

                    double KG = 0;
                    foreach (DataRow dr in table.Rows)
                    {

                        KG = KG + Convert.ToDouble(dr["GABKG"].ToString());
                    }

                    // Stored in SOLLKG, rounded to two decimals like ACTKG. With no matching rows
                    // it is set to 0.
                    dwABPOS["SOLLKG"] = Math.Round(KG,2);
                }

                secondDs.Merge(ds);
            }
            catch (Exception e)
            {

                Tracer.Error(e.StackTrace, e);
            }
            return secondDs;
        }
        #endregion
    }
}

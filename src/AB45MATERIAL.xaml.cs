/*
 * A WPF document view collects order and date filters, loads the matching rows and passes them to
 * an Excel report. SetUp takes the Oracle connection and service proxy from the parameter
 * dictionary and builds a one-row filter schema. Window_Loaded creates the filter row, which
 * btnQuery_Click fills and passes to LoadABPOS. The result is merged into the shared setUI dataset
 * that the grid is bound to. The three report buttons differ only in the print type string they
 * pass to GenerateReport, which reads setUI as it stands after the last query.
 */
using System;
using System.AddIn;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using ExcelX.ExcelLib;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Report.ExcelReport;
using System.Security.Cryptography;

namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for AB45MATERIAL.xaml
    /// </summary>
    public partial class AB45MATERIAL : DocumentBase
    {
        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;

        public OracleConnection OracleDB;

        public OracleCommand orlReadCommand = new OracleCommand();
        public IntexReptServBLClient proxy;
        public INTEXDataSet setWorker = new INTEXDataSet();
        private Dictionary<string, object> dicParamater;
        private AB45MATERIALData m_Data;
        private AB45MATERIALData m_DataX;
        private AB45MATERIALReport m_rpt;
        /// <summary>
        /// Each access looks the dataset up by resource key, so the query handler, the grid binding
        /// and the report all share the one declared in the XAML resources; TryFindResource gives
        /// null if the key is absent.
        /// </summary>
        public INTEXDataSet setUI
        {
            get
            {
                return (INTEXDataSet)this.TryFindResource("iNTEXDataSet");
            }
        }

        public DataSet setResult;

        /// <summary>
        /// Single filter row with tableUI's schema. Window_Loaded creates it and every query
        /// overwrites all its fields, so btnQuery_Click relies on Window_Loaded having run first.
        /// </summary>
        private DataRow dwUIABPOS;
        private DataSet setANINFOR = new DataSet();
        private ExcelAgent m_exAgent;
        private DataTable tableUI;

        public AB45MATERIAL()
        {
            InitializeComponent();
            this.Name = "浆纱生产状态报表";
        }

        /// <summary>
        /// "OracleDB" and "proxy" are read by key and cast, so a missing key throws
        /// KeyNotFoundException and a wrong type throws InvalidCastException. The dictionary is
        /// kept because GenerateReport later passes it to the data and report constructors.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {


            base.SetUp(dicParamater);
            InitializeComponent();
            this.dicParamater = dicParamater;

            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];

            m_Data = new AB45MATERIALData(OracleDB, proxy);

            // Every filter column is a string, dates included; these hold eight-digit text such as
            // the defaults used in btnQuery_Click.
            tableUI = new DataTable("UIData");

            tableUI.Columns.Add("ABPERLKZ", typeof(System.String));
            tableUI.Columns.Add("ABPAUFKRS", typeof(System.String));
            tableUI.Columns.Add("ABPAUFLFD", typeof(System.String));
            tableUI.Columns.Add("ABPAUFPOS", typeof(System.String));
            tableUI.Columns.Add("ARTICLE", typeof(System.String));
            tableUI.Columns.Add("STARTDATE", typeof(System.String));
            tableUI.Columns.Add("ENDDATE", typeof(System.String));
            tableUI.Columns.Add("SDAT", typeof(System.String));
            tableUI.Columns.Add("EDAT", typeof(System.String));

           
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                finishedcount = 0;
                // Clearing and accepting changes empties the bound dataset before querying, so
                // rows from an earlier search are not left on screen if the load fails.
                setUI.Clear();
                zoneQueryCond.IsExpanded = false;
                setUI.AcceptChanges();

                string strKRS = txtKRS.Text.Trim();
                string strLFD = txtLFD.Text.Trim();
                string strPOS = txtPOS.Text.Trim();
                // A checked box stores a blank ERLKZ and an unchecked box stores "J"; LoadABPOS
                // interprets these flag values.
                bool bLastOrder = this.txtERLKZ.IsChecked.Value;
                if (bLastOrder)
                {
                    dwUIABPOS["ABPERLKZ"] = " ";
                }
                else
                {
                    dwUIABPOS["ABPERLKZ"] = "J";
                }
                dwUIABPOS["ABPAUFKRS"] = strKRS;
                dwUIABPOS["ABPAUFLFD"] = "";
                // Order parts are passed to m_Data.Right as zero-prefixed text with a width of 6
                // for LFD and 3 for POS. Taking the rightmost characters, "42" becomes "000042"
                // and "7" becomes "007". Empty input stays an empty string.
                if (strLFD.Trim().Length > 0)
                {
                    dwUIABPOS["ABPAUFLFD"] = m_Data.Right("000000" + strLFD, 6);
                }
                dwUIABPOS["ABPAUFPOS"] = "";
                if (strPOS.Trim().Length > 0)
                {
                    dwUIABPOS["ABPAUFPOS"] = m_Data.Right("000" + strPOS, 3);
                }
                dwUIABPOS["ARTICLE"] = this.txtArticle.Text.Trim();

                // Two separate date ranges are read: gsendstart/enddate fill STARTDATE/ENDDATE,
                // and the "1" pair fills SDAT/EDAT. An empty box becomes 20000101 or 29990101,
                // which leaves that side of the range open.
                string strStartDate = this.gsendstartdate.Text.Trim();
                string strEnDate = this.gsendenddate.Text.Trim();
                if (strStartDate == "")
                {
                    strStartDate = "20000101";
                }
                if (strEnDate == "")
                {
                    strEnDate = "29990101";
                }
                string rptStartDate = this.gsendstartdate1.Text.Trim();
                string rptEnDate = this.gsendenddate1.Text.Trim();
                if (rptStartDate == "")
                {
                    rptStartDate = "20000101";
                }
                if (rptEnDate == "")
                {
                    rptEnDate = "29990101";
                }


                dwUIABPOS["STARTDATE"] = strStartDate;
                dwUIABPOS["ENDDATE"] = strEnDate;

                dwUIABPOS["SDAT"] = rptStartDate;
                dwUIABPOS["EDAT"] = rptEnDate;
                // setUI is cleared again right before the merge, so the merge replaces its
                // contents rather than adding to them. Reassigning DataContext rebinds the grid to
                // the refreshed data.
                setResult = m_Data.LoadABPOS(dwUIABPOS);
                setUI.Clear();
                setUI.Merge(setResult);
                MasterDg.DataContext = setUI;
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the grid keeps whatever setUI held at that point.
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // NewRow creates a detached row that is never added to tableUI; it serves only as
                // a value holder for LoadABPOS.
                dwUIABPOS = tableUI.NewRow();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The print type string is stored on the report as PrintType and is acted on by
                // the base WriteExcelReport. Unlike this handler, the print and preview handlers
                // do not catch exceptions.
                string printtype = "JustExcel";
                GenerateReport(printtype);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string printtype = "DirectPrint";
            GenerateReport(printtype);
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            string printtype = "OpenExcel";
            GenerateReport(printtype);
        }
        /// <summary>
        /// Builds a new AB45MATERIALData from the parameter dictionary to get an ExcelAgent, hides
        /// that agent's Excel window, and shares the agent with a new report object. The report
        /// then writes from setUI.
        /// </summary>
        public void GenerateReport(String PrintType)
        {
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName("EXCEL");

            m_DataX = new AB45MATERIALData(dicParamater);
            m_DataX.exAgent._app.Visible = false;

            m_DataX.OracleDB = OracleDB;
            m_DataX.proxy = proxy;
            m_rpt = new AB45MATERIALReport(dicParamater);
            m_rpt.dsSource = setUI;
            m_rpt.PrintType = PrintType;
            m_rpt.exAgent=m_DataX.exAgent; 
            m_rpt.WriteExcelReport("EXCEL"); 

        }
      
        /// <summary>
        /// Takes the first newly selected row as a DataRowView when there is one; drData stays
        /// local to this handler.
        /// </summary>
        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView drData = null;
            try
            {
                ItemsControl itemsControl = sender as ItemsControl;
                ICollectionView itemsView = CollectionViewSource.GetDefaultView(itemsControl.ItemsSource);

                if (e.AddedItems.Count > 0)
                {
                    drData = e.AddedItems[0] as DataRowView;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Each date chooser writes m_Data.GetDate(sender) into its matching text box, which
        /// btnQuery_Click later reads. m_Data is created in SetUp, so these handlers depend on
        /// SetUp having run.
        /// </summary>
        private void gsendstartDateChooser_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
                {
                    gsendstartdate.Text = m_Data.GetDate(sender);
                }

        private void gsendendDateChooser_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
                {
                    gsendenddate.Text = m_Data.GetDate(sender);
        }

        private void gsendstartDateChooser1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            gsendstartdate1.Text = m_Data.GetDate(sender);
        }

        private void gsendendDateChooser1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            gsendenddate1.Text = m_Data.GetDate(sender);
        }
    }

}

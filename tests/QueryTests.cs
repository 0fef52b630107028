/*
 * Checks the order query against seeded data: one order's descriptions, factories, articles,
 * batches, suppliers and weights, an order whose linked rows are missing, and an order field whose
 * running number is not numeric. The constructor reseeds before every test, since xUnit makes a
 * new instance of the class for each one.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class QueryTests
    {
        public QueryTests()
        {
            Erp.Seed();
        }

        /// <summary>
        /// Splits a multi-line cell on newlines and sorts the lines, so the assertions don't depend
        /// on the order in which the query joined them.
        /// </summary>
        private static string[] Lines(object value)
        {
            return value.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void Query_fills_each_order_from_its_linked_orders_batches_and_postings()
        {
            DataTable table = Erp.Query("AB").Tables["YABPOS"];

            Assert.Equal(new[] { "AB-123-5", "AB-124-1" }, table.Rows.Cast<DataRow>().Select(r => r["ORDERNO"].ToString()).OrderBy(s => s));
            DataRow order = table.Select("ORDERNO = 'AB-123-5'")[0];
            Assert.Equal("浆纱厂", order["SFACTORY"]);
            Assert.Equal("纯棉坯布", order["BSFBEZ"]);
            Assert.Equal("纯棉纱", order["DES"]);
            Assert.Equal("本白", order["COLORDES"]);
            Assert.Equal(new[] { "织造一厂", "织造二厂" }, Lines(order["WFACTORY"]));
            Assert.Equal(new[] { "FAB1-G1-W1", "FAB2-G2-W2" }, Lines(order["ARTICLE"]));
            Assert.Equal(new[] { "B1缸120.5米3个轴", "B2缸50米1个轴" }, Lines(order["BATCHNO"]));
            Assert.Equal(new[] { "棉纺一厂", "棉纺二厂" }, Lines(order["SUPPLIER"]));
            // Numbers are compared as text, which carries no trailing zeros: ORDERMTR reads 1500,
            // not 1500.00.
            Assert.Equal("19.84", order["ACTKG"].ToString());
            Assert.Equal("12.34", order["SOLLKG"].ToString());
            Assert.Equal("5", order["DIFF"].ToString());
            Assert.Equal("1500", order["ORDERMTR"].ToString());

            DataRow withoutYarnDescription = table.Select("ORDERNO = 'AB-124-1'")[0];
            // Missing linked rows give empty strings and a metre count of 0 rather than DBNull.
            Assert.Equal("", withoutYarnDescription["DES"]);
            Assert.Equal("", withoutYarnDescription["WFACTORY"]);
            Assert.Equal("0", withoutYarnDescription["ORDERMTR"].ToString());
        }

        [Fact]
        public void Query_ends_with_an_empty_result_when_a_running_number_is_not_numeric()
        {
            // The result holds no tables at all, not an empty YABPOS table.
            Assert.Empty(Erp.Query("ZZ").Tables);
        }
    }
}

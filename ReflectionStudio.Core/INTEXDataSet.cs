/*
 * A DataSet subclass adding no members; the tests merge query results into it.
 */
using System.Data;

namespace ReflectionStudio.Core.Database
{
    public class INTEXDataSet : DataSet
    {
    }
}

// Stand-in for the report service client and the Oracle ERP database behind the service, neither
// of which can be had here. It runs each command's SQL as given on a local PostgreSQL that holds
// the ERP tables (schema.sql, started by db.sh) and bridges only what PostgreSQL lacks of Oracle:
// "x = T.col(+)" outer joins are rewritten into LEFT JOINs, TO_DATE(number, 'YYYYMMDD') is a
// function of the schema, and every number comes back as a decimal without trailing zeros, as
// Oracle's NUMBER does. Parameters are bound by name and untyped, so PostgreSQL infers number or
// text from the SQL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

public class IntexReptServBLClient
{
    private readonly string connectionString;

    public IntexReptServBLClient(string connectionString)
    {
        this.connectionString = connectionString;
    }

    public DataSet ExecuteQuery(string userName, string commandText, Dictionary<string, object> parameters)
    {
        DataSet ds = new DataSet();
        using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
        using (NpgsqlCommand command = new NpgsqlCommand(OuterJoinsToAnsi(commandText), connection))
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, NpgsqlDbType.Unknown) { Value = parameter.Value });
            }
            connection.Open();
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                DataTable table = ds.Tables.Add();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType(i);
                    table.Columns.Add(reader.GetName(i), IsNumber(type) ? typeof(decimal) : type);
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] != DBNull.Value && IsNumber(values[i].GetType()))
                        {
                            // Dividing by 1.000...0 drops the trailing zeros: 1500.00 gives 1500.
                            values[i] = Convert.ToDecimal(values[i]) / 1.000000000000000000000000000000000m;
                        }
                    }
                    table.Rows.Add(values);
                }
            }
        }
        return ds;
    }

    private static bool IsNumber(Type type)
    {
        return type == typeof(decimal) || type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(double) || type == typeof(float);
    }

    /// <summary>
    /// "FROM T1 A, T2 B WHERE ... AND A.x = B.y(+)" becomes "FROM T1 A LEFT JOIN T2 B ON A.x = B.y
    /// WHERE ...": the tables without (+) are cross joined first, then each outer joined table
    /// takes its (+) conditions as its ON clause.
    /// </summary>
    private static string OuterJoinsToAnsi(string sql)
    {
        if (!sql.Contains("(+)"))
        {
            return sql;
        }
        Match query = Regex.Match(sql, @"^(?<select>.*?\sFROM\s)(?<from>.*?)\sWHERE\s(?<where>.*)$", RegexOptions.Singleline);
        List<string> tables = query.Groups["from"].Value.Split(',').Select(t => t.Trim()).ToList();
        Dictionary<string, List<string>> outerConditions = new Dictionary<string, List<string>>();
        List<string> conditions = new List<string>();
        foreach (string condition in Regex.Split(query.Groups["where"].Value, @"\sAND\s"))
        {
            Match outer = Regex.Match(condition, @"(\w+)\.\w+\(\+\)");
            if (!outer.Success)
            {
                conditions.Add(condition);
                continue;
            }
            string alias = outer.Groups[1].Value;
            if (!outerConditions.ContainsKey(alias))
            {
                outerConditions[alias] = new List<string>();
            }
            outerConditions[alias].Add(condition.Replace("(+)", ""));
        }
        string from = string.Join(" CROSS JOIN ", tables.Where(t => !outerConditions.ContainsKey(Alias(t))));
        foreach (string table in tables.Where(t => outerConditions.ContainsKey(Alias(t))))
        {
            from += " LEFT JOIN " + table + " ON " + string.Join(" AND ", outerConditions[Alias(table)]);
        }
        return query.Groups["select"].Value + from + " WHERE " + string.Join(" AND ", conditions);
    }

    private static string Alias(string table)
    {
        return table.Split(' ').Last();
    }
}

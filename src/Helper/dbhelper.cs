using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace BlazorApp.Helper
{
    /// <summary>
    /// Runs the controllers' SQL on the database of ConnectionStrings:BWPMConnection and keeps the
    /// result in dsdaten. The SQL is written for SQL Server; MariaDB gets it with "select top N"
    /// turned into "select ... limit N" and [name] into `name`.
    /// </summary>
    public class dbhelper
    {
        public DataSet dsdaten = new DataSet();

        private MySqlDataAdapter adapter;

        /// <summary>
        /// Fills dsdaten with the result of SQL. The two flags are the callers' form (they always
        /// pass false, true); values of new SQL come as parameters.
        /// </summary>
        public void Get_Tabledata(string SQL, bool StoredProcedure = false, bool Standardverbindung = true, params MySqlParameter[] Parameter)
        {
            dsdaten = new DataSet();
            Fuellen(SQL, Parameter);
        }

        /// <summary>
        /// Like Get_Tabledata, but keeps the adapter with a command builder, so that the rows
        /// changed or added in dsdaten.Tables[0] are written back by Update_Tabeldata.
        /// </summary>
        public void Get_Tabeldata_for_Update(string SQL, bool StoredProcedure = false, bool Standardverbindung = true, params MySqlParameter[] Parameter)
        {
            dsdaten = new DataSet();
            Fuellen(SQL, Parameter);
            new MySqlCommandBuilder(adapter);
        }

        public void Update_Tabeldata()
        {
            adapter.Update(dsdaten.Tables[0]);
        }

        private void Fuellen(string SQL, MySqlParameter[] Parameter)
        {
            var command = new MySqlCommand(MariaDbSql(SQL), new MySqlConnection(new ParameterHelper().GetConnString("BWPMConnection")));
            command.Parameters.AddRange(Parameter);
            adapter = new MySqlDataAdapter(command);
            adapter.Fill(dsdaten);
        }

        /// <summary>
        /// "select top N rest" becomes "select rest limit N"; [name] outside string literals becomes `name`.
        /// </summary>
        public static string MariaDbSql(string SQL)
        {
            string sql = Regex.Replace(SQL, @"'(?:[^']|'')*'|\[(\w+)\]", m => m.Groups[1].Success ? "`" + m.Groups[1].Value + "`" : m.Value);
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return top.Success ? "select " + top.Groups[2].Value + " limit " + top.Groups[1].Value : sql;
        }

        /// <summary>
        /// One T per row; columns go to the properties of the same name in any case, DBNull to null.
        /// </summary>
        public List<T> ConvertDataTable<T>(DataTable dt)
        {
            List<T> data = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T item = Activator.CreateInstance<T>();
                foreach (DataColumn column in dt.Columns)
                {
                    PropertyInfo pro = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (pro == null || !pro.CanWrite)
                        continue;
                    object wert = row[column] == DBNull.Value ? null : row[column];
                    Type typ = Nullable.GetUnderlyingType(pro.PropertyType) ?? pro.PropertyType;
                    if (wert != null && !typ.IsInstanceOfType(wert))
                        wert = Convert.ChangeType(wert, typ);
                    if (wert != null || !pro.PropertyType.IsValueType || typ != pro.PropertyType)
                        pro.SetValue(item, wert);
                }
                data.Add(item);
            }
            return data;
        }
    }
}

using System;

namespace Delphin.DataModels
{
    /// <summary>
    /// Statements that the update form runs through FirebirdClient. Each one binds every entry of
    /// its ParamValues as a parameter of its FbCommand.
    /// </summary>
    public static class DataModel
    {
        /// <summary>
        /// Whether the database holds a table of that name. Opens and closes the connection.
        /// </summary>
        public static bool isExistsTable(FirebirdSql.Data.FirebirdClient.FbConnection con, string tableName)
        {
            ParamValues paramValues = new ParamValues();
            paramValues.Add("@TABLENAME", tableName);
            string count = "0";
            configReaderForScalar(con, "select count(*) from RDB$RELATIONS where RDB$RELATION_NAME = @TABLENAME", ref paramValues, ref count);
            return count != "0";
        }

        /// <summary>
        /// Opens the connection and hands back the open reader of sql; the caller closes reader and
        /// connection. When the query fails, reader stays null and the connection is closed.
        /// </summary>
        public static void configReaderForSelect(FirebirdSql.Data.FirebirdClient.FbConnection con, string sql, ref ParamValues paramValues, ref FirebirdSql.Data.FirebirdClient.FbDataReader reader)
        {
            try
            {
                con.Open();
                reader = createCommand(con, null, sql, paramValues).ExecuteReader();
            }
            catch (Exception)
            {
                reader = null;
                con.Close();
            }
        }

        /// <summary>
        /// Opens the connection, runs sql and sets result to its first value as text, then closes
        /// the connection. A NULL value, or a query that fails, leaves result as it was.
        /// </summary>
        public static void configReaderForScalar(FirebirdSql.Data.FirebirdClient.FbConnection con, string sql, ref ParamValues paramValues, ref string result)
        {
            try
            {
                con.Open();
                object value = createCommand(con, null, sql, paramValues).ExecuteScalar();
                if (value != null && value != DBNull.Value)
                {
                    result = value.ToString();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Runs sql on the open connection inside tran, committing nothing. Returns false when it
        /// failed.
        /// </summary>
        public static bool executeModifySql(ref FirebirdSql.Data.FirebirdClient.FbConnection con, ref FirebirdSql.Data.FirebirdClient.FbTransaction tran, string sql, ref ParamValues paramValues)
        {
            try
            {
                createCommand(con, tran, sql, paramValues).ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A command of sql on con and tran, with every entry of paramValues as a parameter.
        /// </summary>
        private static FirebirdSql.Data.FirebirdClient.FbCommand createCommand(FirebirdSql.Data.FirebirdClient.FbConnection con, FirebirdSql.Data.FirebirdClient.FbTransaction tran, string sql, ParamValues paramValues)
        {
            FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand(sql, con, tran);
            foreach (System.Collections.Generic.KeyValuePair<string, object> paramValue in paramValues)
            {
                command.Parameters.AddWithValue(paramValue.Key, paramValue.Value);
            }
            return command;
        }
    }
}

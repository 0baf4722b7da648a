using System;

namespace Delphin.DataModels
{
    /// <summary>
    /// Reading of field values from an open reader.
    /// </summary>
    public static class DefaultSqlTxts
    {
        /// <summary>
        /// The field's value as text, or defaultValue when it is NULL.
        /// </summary>
        public static string getValue(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string fieldName, string defaultValue)
        {
            object value = reader[fieldName];
            return value == DBNull.Value ? defaultValue : value.ToString();
        }
    }
}

/*
 * Builds and runs parameterized INSERT and UPDATE statements for a single record. The factory
 * supplies MySqlConnector objects behind the ADO.NET interfaces. DBExec collects typed input
 * parameters whose names must equal the table's column names, and ExecuteInsert or ExecuteUpdate
 * turns those names into SQL text. Both pass that text to one runner, which executes it on the
 * caller's connection with the primary-key parameter plus the collected ones. Init empties the
 * list between records; without it, the next statement would carry the previous record's
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;

using MySqlConnector;
using Utils;

namespace DBExec
{
    /// <summary>
    /// Hands out the database engine's ADO.NET objects (MariaDB through MySqlConnector).
    /// </summary>
    public static class DALDBEngineClassFactory
    {
        /// <summary>
        /// Returns a new connection that has no connection string and is not open; the caller sets
        /// the string and closes the connection.
        /// </summary>
        public static IDbConnection getIDbConnection()
        {
            return new MySqlConnection();
        }

        public static IDbCommand getIDbCommand()
        {
            return new MySqlCommand();
        }

        public static IDbDataParameter getIDbDataParameter()
        {
            return new MySqlParameter();
        }
    }

    /// <summary>
    /// Collects the input parameters of one record (from Init on) and writes them into a table
    /// as an INSERT or an UPDATE keyed by the primary-key parameter.
    /// </summary>
    public class DBExec
    {
        /// <summary>
        /// Holds the current record's parameters in the order they were added. That order becomes
        /// the column order of the INSERT and of the UPDATE's SET list.
        /// </summary>
        private List<IDbDataParameter> dbParameters = new List<IDbDataParameter>();

        public void Init()
        {
            dbParameters = new List<IDbDataParameter>();
        }

        #region Input parameters

        private void createInputIDbDataParameter(string parameterName, DbType parameterType, object parameterValue)
        {
            IDbDataParameter dbParam = DALDBEngineClassFactory.getIDbDataParameter();
            dbParam.DbType = parameterType;
            dbParam.Direction = ParameterDirection.Input;
            dbParam.ParameterName = parameterName;
            // A null value is stored as DBNull.Value, so the column is written as SQL NULL.
            dbParam.Value = parameterValue ?? DBNull.Value;

            dbParameters.Add(dbParam);
        }

        private static bool isEmpty(object parameterValue)
        {
            // True for null, for DBNull (whose string form is empty) and for an empty string. A
            // string of spaces counts as not empty and goes on to the conversion.
            return string.IsNullOrEmpty(Convert.ToString(parameterValue));
        }

        public void CreateInputIDbDataParameterOfBoolean(string parameterName, object parameterValue)
        {
            // No empty check here: null converts to false, so this parameter is never NULL. A
            // string must read True or False in any case, and an empty string throws
            // FormatException.
            createInputIDbDataParameter(parameterName, DbType.Boolean, Convert.ToBoolean(parameterValue));
        }

        public void CreateInputIDbDataParameterOfString(string parameterName, object parameterValue)
        {
            // Only null gives NULL. An empty string stays an empty string, unlike the int and date
            // versions, and DBNull turns into an empty string.
            createInputIDbDataParameter(parameterName, DbType.String, parameterValue == null ? null : Convert.ToString(parameterValue));
        }

        public void CreateInputIDbDataParameterOfInt(string parameterName, object parameterValue)
        {
            // Null, DBNull and an empty string give NULL, and "42" gives 42. Text that is not a
            // whole number throws FormatException before any SQL runs.
            createInputIDbDataParameter(parameterName, DbType.Int32, isEmpty(parameterValue) ? null : (object)Convert.ToInt32(parameterValue));
        }

        public void CreateInputIDbDataParameterOfDate(string parameterName, object parameterValue)
        {
            // Empty input is handled as in the int version. Other text is parsed as a date with
            // the current culture, and text such as "not a date" throws FormatException.
            createInputIDbDataParameter(parameterName, DbType.DateTime, isEmpty(parameterValue) ? null : (object)Convert.ToDateTime(parameterValue));
        }

        #endregion

        #region Execute

        public int ExecuteInsert(IDbConnection dbConn, IDbDataParameter primaryKeyParam, string tableName)
        {
            List<string> fieldNames = new List<string>();
            fieldNames.Add(primaryKeyParam.ParameterName);
            foreach (IDbDataParameter dbParam in dbParameters)
            {
                fieldNames.Add(dbParam.ParameterName);
            }

            // For table T, key ID and parameters A and B, this gives INSERT INTO T (ID,A,B) VALUES
            // (@ID,@A,@B). The values list joins the same names with ",@" after a leading @, so
            // columns and placeholders stay in step.
            string sqlString = string.Format("INSERT INTO {0} ({1}) VALUES (@{2})", tableName, string.Join(",", fieldNames), string.Join(",@", fieldNames));
            return executeWithParameters(dbConn, primaryKeyParam, sqlString);
        }

        public int ExecuteUpdate(IDbConnection dbConn, IDbDataParameter primaryKeyParam, string tableName)
        {
            List<string> fieldAssignments = new List<string>();
            foreach (IDbDataParameter dbParam in dbParameters)
            {
                fieldAssignments.Add(string.Format("{0}=@{0}", dbParam.ParameterName));
            }

            // For key ID and parameters A and B, this gives UPDATE T SET A=@A,B=@B WHERE ID=@ID.
            // The key appears only in WHERE, and at least one parameter must have been added or
            // the SET list is empty.
            string sqlString = string.Format("UPDATE {0} SET {1} WHERE {2}=@{2}", tableName, string.Join(",", fieldAssignments), primaryKeyParam.ParameterName);
            return executeWithParameters(dbConn, primaryKeyParam, sqlString);
        }

        private int executeWithParameters(IDbConnection dbConn, IDbDataParameter primaryKeyParam, string sqlString)
        {
            // Builds a new command on each call, adding the key parameter first and then the
            // collected ones. The result is ExecuteNonQuery's affected-row count, for example 0
            // when an UPDATE matches no row.
            IDbCommand dbComm = DALDBEngineClassFactory.getIDbCommand();
            dbComm.CommandText = sqlString;
            dbComm.Parameters.Add(primaryKeyParam);
            foreach (IDbDataParameter dbParam in dbParameters)
            {
                dbComm.Parameters.Add(dbParam);
            }

            return DBUtility.ExecuteSQLNonQuery(dbConn, dbComm);
        }

        #endregion
    }
}

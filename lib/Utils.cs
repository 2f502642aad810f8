using System;
using System.Data;

namespace Utils
{
    public static class DBUtility
    {
        // Opens the connection when it is closed; the caller closes it.
        public static int ExecuteSQLNonQuery(IDbConnection dbConn, IDbCommand dbComm)
        {
            dbComm.Connection = dbConn;
            if (dbConn.State != ConnectionState.Open) dbConn.Open();

            return dbComm.ExecuteNonQuery();
        }
    }

    public enum RecordMode
    {
        InsertNewPage,
        LoadMaster_PK_And_Edit,
        DeActivatePK
    }

    // Thrown by a page's business rule check when a record must not be stored.
    public class BusinessLogicValidationException : Exception
    {
    }
}
